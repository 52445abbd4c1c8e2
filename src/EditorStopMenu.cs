/*
 * Provides the button that ends test play in the level editor and puts the scene back into editing
 * state.
 */
using System;
using UnityEngine;
using Obdalio;
using Obdalio.GUI;

[ExecuteInEditMode]
public class EditorStopMenu : APresenter {
    [Serializable]
	public class MenuContainer : Container {
		public Button stopTab;
	}
	
	public MenuContainer menu;
    
    protected override void Init () {
        base.Init ();
        
		// Swaps this presenter for EditorMenu, aims the follower camera back at the editor's
		// camera target, re-enables the item group, parks and disables the player, silences the
		// skater sound, hides the HUD and restores normal time scale.
		menu.stopTab.Up += delegate(object sender, EventArgs args) {
            var pf = Singleton<Platform>.Instance;
            pf.Log("Stopping play mode");

			this.enabled = false;
			GetComponent<EditorMenu>().enabled = true;

			FollowerCam.instance.target = GetComponent<LevelEditor>().camera_target.GetComponent<CamTarget>();
            FollowerCam.instance.stiffness = 20;
            FollowerCam.instance.orthoDistanceScale = 1.4f;
            LevelBehaviour.instance.item_group.SetActiveRecursively(true);
            // Keeps the player's x and y but moves it to z = -1000.
            Player.instance.transform.position = new Vector3(Player.instance.transform.position.x, Player.instance.transform.position.y, -1000);
            Player.instance.enabled = false;
            UnityHelpers.FindObjectOfType<SkaterSoundBehaviour>().enabled = false;
			var collector = ItemBehaviourCollector.instance;
            // Items are removed only when a collector instance exists.
            if (collector != null)
            {
                collector.RemoveItems(true);
            }

            IngameHUD.instance.Hide();
            Time.timeScale = 1.0f;

            pf.Log("stopped play mode");
		};
	}
}
