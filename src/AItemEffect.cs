/*
 * Base component for timed item effects. Each frame, Update asks IsFinished and calls OnFinished
 * when it returns true. Here IsFinished always returns true, so an effect that keeps it disables
 * itself on its first frame.
 */
using UnityEngine;

public abstract class AItemEffect : MonoBehaviour 
{
    protected virtual bool IsFinished()
    {
        return true;
    }

    public virtual void Sleep()
    {
        this.enabled = false;
    }
    
    public virtual void OnStart()
    {
    }

    public virtual void OnFinished()
    {
        this.enabled = false;
    }

    public virtual void Update()
    {
        if (IsFinished())
        {
            OnFinished();
        }
    }

    public virtual void OnRefreshEffect()
    {
    }
}
