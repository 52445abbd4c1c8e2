/*
 * Shows a modal question with OK and back buttons and runs the matching caller-supplied callback.
 * Before showing, it remembers the last enabled exclusive menu presenter found in the registry and
 * the current time scale. Once its In animation finishes, Update freezes time. Either button runs
 * its callback, then shows the remembered presenter or hides the dialog, and restores the saved
 * time scale.
 */
using Obdalio;
using Obdalio.GUI;
using UnityEngine;

[ExecuteInEditMode]
public class Dialog : AExclusiveMenuPresenter
{
	public delegate void CallBack();

	[System.Serializable]
	public class MenuContainer : Container
	{
		public Label Question;

		public Button okButton;

		public Button backButton;

		public Button blocker;
	}

	public MenuContainer menu;

	private BoardSelectorBehaviour bsb;

	private CallBack callback_ok;

	private CallBack callback_cancel;

	private AExclusiveMenuPresenter lastPresenter;

	private float timeScaleBackup;

	/// <summary>
	/// Set by Awake and cleared by OnDestroy; the static Show needs it to be non-null.
	/// </summary>
	public static Dialog instance = null;

	public override void Awake()
	{
		instance = this;
		base.Awake();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		instance = null;
	}

	protected override void Init()
	{
		menu.okButton.Up += delegate
		{
			OnOK();
		};
		menu.backButton.Up += delegate
		{
			OnCancel();
		};
		base.Init();
	}

	private void OnOK()
	{
		if (callback_ok != null)
		{
			callback_ok();
		}
		if (lastPresenter)
		{
			lastPresenter.Show();
		}
		else
		{
			Visible = false;
		}
		Time.timeScale = timeScaleBackup;
	}

	private void OnCancel()
	{
		if (callback_cancel != null)
		{
			callback_cancel();
		}
		if (lastPresenter)
		{
			lastPresenter.Show();
		}
		else
		{
			Visible = false;
		}
		Time.timeScale = timeScaleBackup;
	}

	private void Update()
	{
		// Time is frozen only after the In animation has fully played, so the dialog animates in
		// at normal speed.
		if (connectedGO && connectedGO.animation["In"].normalizedTime >= 1f)
		{
			Time.timeScale = 0f;
		}
	}

	private void Show_(string message, CallBack callback_ok, CallBack callback_cancel)
	{
		menu.Question.Text = message;
		this.callback_ok = callback_ok;
		this.callback_cancel = callback_cancel;
		foreach (APresenter value in APresenter.registry.Values)
		{
			if (value is AExclusiveMenuPresenter && value.enabled)
			{
				lastPresenter = value as AExclusiveMenuPresenter;
			}
		}
		Singleton<Platform>.Instance.Log("lastPresenter = " + lastPresenter);
		// Saved here so that OK or back can restore it after Update has set it to zero.
		timeScaleBackup = Time.timeScale;
		Show();
	}

	public static void Show(string message, CallBack callback_ok, CallBack callback_cancel)
	{
		instance.Show_(message, callback_ok, callback_cancel);
	}
}
