using UnityEngine;

/// <summary>
/// Teleporter exit that stays active and can be triggered again. When triggered, it plays its "Take
/// 001" animation and may spawn an effect one unit above itself, without adding any effect
/// component.
/// </summary>
public class TeleporterTargetItemBehaviour : ItemBehaviour {
    
    protected override void Awake(){
        destroyOnTrigger = false; // bad idea to destroy!
		triggerOnce = false;
		base.Awake ();
		// Outside the scene named "Editor", the animation is set to hold its last frame and then
		// stopped, so it stays idle until triggered.
		if (Application.loadedLevelName != "Editor") {
			animation ["Take 001"].wrapMode = WrapMode.ClampForever;
			animation.Stop ();
		}
	}
	
	public override AItemEffect StartItemEffect(GameObject parent) {
		animation.Play("Take 001");

        if (!GlobalSettings.Instance.diasble_teleport_fx)
        {
            GameObject spawned = Instantiate(
                Resources.Load("Prefabs/FX/TeleporterTargetItem")) as GameObject;
            spawned.transform.position = 
                transform.position + new Vector3(0.0f, 1.0f, 0.0f);
        }
        
		return null;
	}
}
