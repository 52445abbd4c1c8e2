/*
 * Collectible item base. On OnTriggerEnter it marks itself triggered and asks the subclass,
 * through StartItemEffect, for an effect component placed on the shared collector object. It then
 * starts or refreshes that effect, shows a localized message, plays a sound and may deactivate
 * itself. The collector is read from ItemBehaviourCollector.instance in Awake into a static field
 * shared by every item. Respawn reactivates a triggered item, and OnEnable clears the triggered
 * flag, so a respawned item can fire again.
 */
using UnityEngine;
using System;

public class ItemBehaviour : MonoBehaviour {

    private bool itemTriggered = false;
    
    protected bool triggerOnce = false;
    protected bool destroyOnTrigger = true;

    /// <summary>
    /// Static, so the last Awake of any item decides which collector all items use.
    /// </summary>
    private static ItemBehaviourCollector collector = null; 
    
    public virtual MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_GENERIC;
    }
    
    // Returns the name of the item (the stuff, that gets showed to the user)
    public virtual string CollectMessage()
    {
        return String.Empty;
    }
    
    /// <summary>
    /// whether the item is currently triggered or not
    /// </summary>
    public bool ItemTriggered()
    {
        return this.itemTriggered;
    }

    // should the item respawn or not. 
    public virtual bool RespawnItemOnPlayerRespawn()
    {
        return true;
    }
    
    protected virtual void Awake(){
        collector = ItemBehaviourCollector.instance;
    }
    
    void Start(){
        StartWhobbleAnim();
    }
    
    void StartWhobbleAnim(){
        if(this.gameObject.name.Contains("SpawnPoint")){ //no animation for quest targets
            return;
        }
        
        foreach(VisualisationBehaviour visual in GetComponentsInChildren<VisualisationBehaviour>()){
            // play animation
            visual.animation.Play("ItemWhobble");

            // make sure that items with the same similar position do not have the same animation offset
            visual.animation["ItemWhobble"].normalizedTime = transform.position.x;
        }
    }


    protected virtual void OnEnable(){
        this.itemTriggered = false;
    }
    
    public void OnTriggerEnter(){
        // With triggerOnce set, only the first entry has any effect until OnEnable clears the flag
        // again.
        if (triggerOnce && itemTriggered)
            return;
        
        this.itemTriggered = true;
        if(collector != null){
            AItemEffect activeEffect = StartItemEffect(collector.gameObject);
            if(activeEffect != null){
                bool isActive = collector.IsEffectAnActiveChild(activeEffect);
                
                // If the collector reports the effect as already active, it is refreshed and this
                // new component stays disabled. Otherwise it is started and enabled so its Update
                // begins counting down.
                if(isActive){
                    activeEffect.OnRefreshEffect();
                    activeEffect.enabled = false;
                }else{
                    activeEffect.OnStart();
                    activeEffect.enabled = true;
                }

                collector.gameObject.transform.parent = activeEffect.transform;
            }

            // Show message to user:
            if (CollectMessage() != String.Empty)
            {
                NotifyUserBehaviour.Notify(Localize_.Localize(CollectMessage()));
            }

            MusicPlayerBehaviour.instance.fireAndForget(SoundEffect());
            
            // destroyOnTrigger defaults to true. Teleporter items set it to false, so they stay in
            // the level after use.
            if (destroyOnTrigger) 
            {
                this.gameObject.SetActiveRecursively(false);
                
                if (GlobalSettings.Instance.spawn_item_destoy)
                {
                    GameObject spawned = Instantiate(Resources.Load("Prefabs/ItemDestroy")) as GameObject;
                    spawned.transform.position = transform.position;
                }
            }
        }else{
            Platform.Instance.Log("No instance of ItemCollector found!");
        }
    }
    
    // restart the trigger
    public void Respawn(bool force)
    {
        // Without force, only items that have fired and are not single-use come back, so a
        // collected skateboard unlock stays hidden.
        if (force || (itemTriggered && !triggerOnce)){
            
            this.gameObject.SetActiveRecursively(true);
            
            GameObject spawned = Instantiate(Resources.Load("Prefabs/ItemRespawn")) as GameObject;
            spawned.transform.position = transform.position;

        }

        StartWhobbleAnim();
    }

    /// <summary>
    /// The default returns null, meaning no effect component, and OnTriggerEnter then skips the
    /// start or refresh step.
    /// </summary>
    public virtual AItemEffect StartItemEffect(GameObject parent)
    {
        return null;
    }
}
