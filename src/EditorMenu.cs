/*
 * Drives the level editor toolbar. Each mode tab swaps which single editor component sits on this
 * object. The six slice-only tabs (mirror and the themes) are enabled and white only during slice
 * editing; in other modes they are disabled and fully transparent. Play and rewind-play hand
 * control to EditorStopMenu, disable this menu and place the player for a test run, and
 * re-enabling the menu goes through OnEnable. HUD, timer and score references are picked up lazily
 * in Update.
 */
using System;
using Obdalio;
using Obdalio.GUI;
using UnityEngine;

[ExecuteInEditMode]
public class EditorMenu : AExclusiveMenuPresenter
{
	[Serializable]
	public class MenuContainer : Container
	{
		public Button slicesTab;

		public Button obstaclesTab;

		public Button decorationTab;

		public Button itemsTab;

		public Button concreteTab;

		public Button woodTab;

		public Button metalTab;

		public Button stripesTab;

		public Button beachTab;

		public Button mirrorTab;

		public Button playTab;

		public Button rewind_playTab;

		public Button returnTab;

		public Button saveTab;
	}

	public MenuContainer menu;

	public GameObject menu_bg;

	private IngameHUD hud;

	private TimerBehaviour timer;

	private ScoreCounter score;

	public static EditorMenu instance = null;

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

	/// <summary>
	/// Removes all four editor mode components so that the one added next is the only active
	/// editing mode.
	/// </summary>
	private void DestroyEditorComponents()
	{
		DestroyImmediate(GetComponent<LevelItemEditorBehaviour>());
		DestroyImmediate(GetComponent<LevelObstacleEditorBehaviour>());
		DestroyImmediate(GetComponent<LevelDecorationEditorBehaviour>());
		DestroyImmediate(GetComponent<LevelSliceEditorBehaviour>());
	}

	/// <summary>
	/// Has the button event signature so it can be subscribed directly; Init and OnEnable call it
	/// with null arguments.
	/// </summary>
	private void AktivateSliceMode(object sender, EventArgs e)
	{
		DestroyEditorComponents();
		gameObject.AddComponent<LevelSliceEditorBehaviour>();
		menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = menu.beachTab.disabled = false;
		menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = menu.beachTab.color = Color.white;
	}

	private void EnterPlayMode()
	{
		// This menu disables itself here, so coming back from play mode runs OnEnable again.
		GetComponent<EditorStopMenu>().enabled = true;
		enabled = false;
		DestroyEditorComponents();
		menu_bg.SetActiveRecursively(false);
		FollowerCam.instance.target = Player.instance.GetComponent<CamTarget>();
		FollowerCam.instance.stiffness = 2f;
		FollowerCam.instance.orthoDistanceScale = 2.8f;
		ASkater.instance.Velocity = Vector3.zero;
		// Puts the player two units above the level origin taken from LevelEditor, at z -0.5.
		Player.instance.transform.position = new Vector3(GetComponent<LevelEditor>().level_x, GetComponent<LevelEditor>().level_y + 2f, -0.5f);
		Player.instance.enabled = true;
		UnityHelpers.FindObjectOfType<SkaterSoundBehaviour>().enabled = true;
		ASkater.instance.controllable = true;
		hud.Show();
		timer.Reset();
		score.Score = 0;
	}

	private void OnEnable()
	{
		if (menu_bg)
		{
			// Play mode destroyed every editor component, so returning to the editor falls back to
			// slice mode.
			if (!GetComponent<LevelSliceEditorBehaviour>())
			{
				AktivateSliceMode(null, null);
			}
			menu_bg.SetActiveRecursively(true);
		}
	}

	private void Update()
	{
		// These singletons are retried every frame while null; the HUD is hidden as soon as it is
		// found and shown again only by EnterPlayMode.
		if (hud == null)
		{
			hud = IngameHUD.instance;
			if (hud != null)
			{
				hud.Hide();
			}
		}
		if (score == null)
		{
			score = ScoreCounter.instance;
		}
		if (timer == null)
		{
			timer = TimerBehaviour.instance;
		}
	}

	protected override void Init()
	{
		base.Init();
		menu.slicesTab.Up += AktivateSliceMode;
		menu.obstaclesTab.Up += delegate
		{
			DestroyEditorComponents();
			gameObject.AddComponent<LevelObstacleEditorBehaviour>();
			menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = menu.beachTab.disabled = true;
			menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = menu.beachTab.color = new Color(0f, 0f, 0f, 0f);
		};
		menu.decorationTab.Up += delegate
		{
			DestroyEditorComponents();
			gameObject.AddComponent<LevelDecorationEditorBehaviour>();
			menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = menu.beachTab.disabled = true;
			menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = menu.beachTab.color = new Color(0f, 0f, 0f, 0f);
		};
		menu.itemsTab.Up += delegate
		{
			DestroyEditorComponents();
			gameObject.AddComponent<LevelItemEditorBehaviour>();
			menu.mirrorTab.disabled = menu.concreteTab.disabled = menu.metalTab.disabled = menu.woodTab.disabled = menu.stripesTab.disabled = menu.beachTab.disabled = true;
			menu.mirrorTab.color = menu.concreteTab.color = menu.metalTab.color = menu.woodTab.color = menu.stripesTab.color = menu.beachTab.color = new Color(0f, 0f, 0f, 0f);
		};
		// Theme tabs read the slice editor component, which exists only in slice mode; the other
		// modes disable these tabs.
		menu.concreteTab.Up += delegate
		{
			GetComponent<LevelSliceEditorBehaviour>().theme = "city";
		};
		menu.woodTab.Up += delegate
		{
			GetComponent<LevelSliceEditorBehaviour>().theme = "tunnel";
		};
		menu.metalTab.Up += delegate
		{
			GetComponent<LevelSliceEditorBehaviour>().theme = "forrest";
		};
		menu.stripesTab.Up += delegate
		{
			GetComponent<LevelSliceEditorBehaviour>().theme = "cliff";
		};
		menu.beachTab.Up += delegate
		{
			GetComponent<LevelSliceEditorBehaviour>().theme = "beach";
		};
		menu.saveTab.Up += delegate
		{
			// Saves under the level's current name, then shows a localized confirmation.
			LevelBehaviour.instance.Save(LevelBehaviour.instance.level_name);
			NotifyUserBehaviour.Notify(Localize_.Localize("level saved!"));
		};
		menu.playTab.Up += delegate
		{
			EnterPlayMode();
		};
		menu.rewind_playTab.Up += delegate
		{
			// The leftmost respawn point is chosen before play starts, and Respawn runs after
			// EnterPlayMode, so it overrides the spawn position set there.
			Player.instance.FindLeftmostRespawnPoint();
			EnterPlayMode();
			Player.instance.Respawn();
		};
		menu.mirrorTab.Up += delegate
		{
			UnityHelpers.FindObjectOfType<LevelSliceEditorBehaviour>().Mirror();
		};
		menu.returnTab.Up += delegate
		{
			// OK sends the app menu to the root path; cancel has no callback, so the dialog just
			// closes.
			Dialog.Show(Localize_.Localize("exit_map_editor_message"), delegate
			{
				App.Instance.Menu.Execute("/");
			}, null);
		};
		// Slice mode is the starting mode once all handlers are wired.
		AktivateSliceMode(null, null);
	}
}
