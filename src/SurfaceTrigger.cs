using UnityEngine;

/// <summary>
/// Base for trigger surfaces. Unity's enter, stay and exit trigger callbacks use
/// ComponentHelper.GetComponentUpHierarchy to look up an ASkater for the touching collider's
/// object. When one is found, they forward it to the matching virtual hook, which does nothing
/// unless a subclass overrides it. Colliders without a skater are ignored.
/// </summary>
public abstract class SurfaceTrigger : MonoBehaviour {

    void OnTriggerEnter(Collider collider)
    {
        ASkater skater = ComponentHelper.GetComponentUpHierarchy<ASkater>(collider.gameObject);
        if (skater != null)
        {
            OnSkaterEnter(skater);
        }
    }
    
    void OnTriggerStay(Collider collider)
    {
        ASkater skater = ComponentHelper.GetComponentUpHierarchy<ASkater>(collider.gameObject);
        if (skater != null)
        {
            OnSkaterStay(skater);
        }
    }
    
    void OnTriggerExit(Collider collider)
    {
        ASkater skater = ComponentHelper.GetComponentUpHierarchy<ASkater>(collider.gameObject);
        if (skater != null)
        {
            OnSkaterExit(skater);
        }
    }
    
    public virtual void OnSkaterEnter(ASkater skater){}
    
    public virtual void OnSkaterStay(ASkater skater){}
    
    public virtual void OnSkaterExit(ASkater skater){}
}
