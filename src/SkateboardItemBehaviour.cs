/*
 * Single-use unlock item. Instead of adding an effect, it unlocks the board skin named by its
 * child SkateboardItem, records it on the level result menu and notifies the player.
 */
using UnityEngine;

public class SkateboardItemBehaviour : ItemBehaviour {

    protected override void Awake(){
        base.Awake();
        triggerOnce = true;
    }

    public override AItemEffect StartItemEffect(GameObject parent) {
        // No effect - just a unlock-item
        SkateboardItem skateboard = gameObject.GetComponentInChildren<SkateboardItem>();
        SkateboardTextureHelper.SkateboardSkins skitem = skateboard.skateboard_skin;
        LevelResultMenu result = LevelResultMenu.instance;
        // The unlock happens only while a LevelResultMenu exists and the board is still locked, so
        // picking up an already unlocked board shows no message.
        if(result != null && !GlobalSettings.Instance.IsBoardUnlocked((int)skitem))
        {
            // Unlock the item :)
            GlobalSettings.Instance.UnlockBoard((int)skitem);
            result.ShowBoardUnlocked = true;
            result.SkinId = (int)skitem;
            Platform.Instance.Log("board " + skitem.ToString() + " unlocked");
            NotifyUserBehaviour.Notify(Localize_.Localize("Neues Board!"));
        }
        return null; // no actual effect-part :)
    }
} 
