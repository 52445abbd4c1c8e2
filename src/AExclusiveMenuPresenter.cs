/*
 * Keeps one menu presenter showing at a time. Show walks the presenter registry and sets Visible
 * to true only on the exclusive presenter with this id, and to false on every other one. The
 * Visible setter turns each real change into OnShow or OnHide. Those enable or disable the
 * component and play the connected object's In, Loop and Out animations. Init also sets the app
 * skin and plays a click sound when a button view changes.
 */
using Obdalio;
using UnityEngine;

public abstract class AExclusiveMenuPresenter : APresenter
{
    public GUISkin guiSkin;
    
    public GameObject connectedGO;
	
    protected static AExclusiveMenuPresenter currentPresenter = null;
    private bool visible;
    
    protected override void Init()
    {
        base.Init();
        
	    App.Instance.skin = guiSkin;

        // Starts in step with the component's enabled flag, so the first Show or Hide after Init
        // only fires a callback if it truly changes state.
        visible = enabled;
		
		foreach(AView view in views)
			view.Change += delegate(object sender, System.EventArgs args) {
				if((sender is Obdalio.GUI.Button) && !(sender as Obdalio.GUI.Button).Active)
					MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.BUTTON_CLICK);
			};
    }

    public override void OnGUI()
    {
        base.OnGUI();
    }

    protected virtual bool Visible
    {
        set
        {
            if (visible == value)
                return;

            if ((visible = value))
                OnShow();
            else OnHide();
        }
        get
        {
            return visible;
        }
    }

    public virtual void OnShow()
    {
        enabled = true;

        if (connectedGO != null)
        {
            if (!connectedGO.active)
            {
                connectedGO.SetActiveRecursively(true);
            }
            else connectedGO.animation.CrossFade("In");
            
            connectedGO.animation.CrossFadeQueued("Loop");
        }
		
		currentPresenter = this;
    }

    public virtual void OnHide()
    {
        enabled = false;

        if (connectedGO != null)
        {
	    	connectedGO.animation.CrossFade("Out");
        }
    }

    public void Hide()
    {
        Visible = false;
    }

    public void Show()
    {
        foreach (APresenter p in registry.Values)
            if (p is AExclusiveMenuPresenter)
                (p as AExclusiveMenuPresenter).Visible = p.id == id;
    }
}
