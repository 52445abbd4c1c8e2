/*
 * Shows the help screen, which returns to the title menu through its Continue button or, on
 * Android, the back key. Start caches the title menu, which the handlers set up in Init and the
 * checks in Update use later. Two buttons open external web pages, but they get handlers only on
 * platforms other than Android and the Windows editor.
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;



[ExecuteInEditMode]
public class HelpMenu : AExclusiveMenuPresenter {
    [Serializable]
    public class AContainer : Obdalio.GUI.Container
    {
        public Button RadioPlayButton;
        public Button SoundtrackButton;
    }
    public AContainer container;
    public Button Continue;
    private AExclusiveMenuPresenter mainMenu;
    
    public void Start() {
        // Continue and the back key both rely on this reference, which Start finds by looking up a
        // TitleMenuMain object.
        mainMenu = FindObjectOfType(typeof(TitleMenuMain)) as AExclusiveMenuPresenter;
	}
    
    protected override void Init()
    {
        base.Init ();
        
        Continue.Up += delegate(object sender, EventArgs args) {
            mainMenu.Show();
        };

        // On Android and in the Windows editor, these two buttons get no handlers and do nothing
        // when pressed.
        if (Application.platform != RuntimePlatform.Android &&
            Application.platform != RuntimePlatform.WindowsEditor)
        {
            container.RadioPlayButton.Up += delegate(object sender, EventArgs args) 
            {
                // Opens an external web page through the platform's URL handling.
                Application.OpenURL("http://clk.tradedoubler.com/click?"
                   + "p=PROGRAM_ID&a=AFFILIATE_ID&url=http%3A%2F%2Fitunes.apple.com%2F"
                      + "de%2Falbum%2Ffunf-freunde-das-original%2Fid494239596%3"
                      + "Fuo%3D4%26partnerId%3D2003");
            };
            
            // Same as the other button, with a different target page.
            container.SoundtrackButton.Up += delegate(object sender, EventArgs args) {
                Application.OpenURL("http://clk.tradedoubler.com/click?"
                    + "p=PROGRAM_ID&a=AFFILIATE_ID&url=http%3A%2F%2Fitunes.apple.com%2F"
                      + "de%2Falbum%2Ffunf-freunde-der-original%2Fid494238775%3"
                      + "Fuo%3D4%26partnerId%3D2003");
            };
        };

    }
	
	// Update is called once per frame
	void Update () 
	{
        // Unity reports Android's back key as Escape. Escape does not close this screen on any
        // other platform, where only Continue does.
        bool back = (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape));
		if (back)
		{
			mainMenu.Show();
		}
	}
}
