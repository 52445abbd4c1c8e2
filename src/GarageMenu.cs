/*
 * Lets the player pick a board and confirms it only when that board is unlocked. The board comes
 * from the BoardSelector object, whose active index is read again on every GUI pass. Confirming
 * stores the board in the global settings, and both OK and Back go to the "/" menu.
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class GarageMenu : AExclusiveMenuPresenter {
    [Serializable]
    public class MenuContainer : Container {
        public Label chooseBoard;
        public Button okButton;
        public Button backButton;
	}

    public MenuContainer menu;
   
    private BoardSelectorBehaviour bsb;

    public override void Awake()
    {
        base.Awake();
        // Init and OnGUI read the selector, so it is looked up by object name once, when the
        // presenter wakes.
        var go = GameObject.Find("BoardSelector");
        bsb = go.GetComponent<BoardSelectorBehaviour>();
    }
    
    protected override void Init () {
        base.Init ();
        
        menu.okButton.Up += delegate(object sender, EventArgs args) {
            var board = bsb.ConvertActiveIndexToBoard();
            // Only an unlocked board is stored and closes the menu. A locked choice leaves the
            // menu as it is.
            if (Singleton<GlobalSettings>.Instance.IsBoardUnlocked(board))
            {
                Singleton<GlobalSettings>.Instance.board = board;
                App.Instance.Menu.Execute("/");
            }
        };

        menu.backButton.Up += delegate(object sender, EventArgs args) {
            App.Instance.Menu.Execute("/");
        };
	}
   
    public override void OnGUI()
    {
        base.OnGUI();
        var board = bsb.ConvertActiveIndexToBoard();
        // Updated on every GUI pass, so the OK button is greyed out whenever the current selection
        // is locked.
        menu.okButton.disabled = !Singleton<GlobalSettings>.Instance.IsBoardUnlocked(board);
    }

}
