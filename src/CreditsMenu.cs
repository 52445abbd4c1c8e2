/*
 * Scrolls a list of credit lines and logos upward in the lower part of the screen, and leaves the
 * screen on a click or Escape. CreditsContainer fills its entries on the first OnDraw. Each later
 * draw stacks the entries from y_offset downward, moves y_offset up by elapsed real time, and
 * restarts the list from the bottom once all of it has passed the top. CreditsMenu owns the
 * container and switches to the title menu it caches in Start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Obdalio;
using Obdalio.GUI;

[Serializable]
public class CreditsContainer : Container {
	[Serializable]
	public class Entry {
		[SerializeField]
		public string text;
		public GUIStyle style;
		public Entry(string text, string style_name) {
			this.text = text;
			style = Element.SetupStyle(style_name);
			// A style with a background texture marks a logo entry, which gets a fixed size: the
			// texture size times the screen width over 1024. For example, a 512x256 texture on a
			// 2048-pixel-wide screen becomes 1024x512. Both sides use the width, so the logo keeps
			// its aspect ratio.
			if (style.normal.background) {
				style.fixedWidth = style.normal.background.width
                        * Screen.width / 1024.0f;
				style.fixedHeight = style.normal.background.height
                        * Screen.width / 1024.0f;
			}
		}
	}
	
	public List<Entry> entries = new List<Entry>();
	
	class GuiStyles {
		public string credits2 = "credits2";
		public string credits = "credits";
		public string CreditsLogoCyvelioGames = "CreditsLogoCyvelioGames";
		public string CreditsLogoALLEVEX = "CreditsLogoALLEVEX";
		public string CreditsLogoQuavoVo = "CreditsLogoQuavoVo";
		public string HiddenButton = "label";	
	}
	private GuiStyles styles = new GuiStyles();
    private float last_time;

    /// <summary>
    /// Top edge of the first entry, measured inside the scroll view. createEntries overwrites it
    /// with Screen.height, so the list starts below the visible area.
    /// </summary>
    public float y_offset = Screen.height * 0.33f;

    /// <summary>
    /// Returns a as is, whatever b and c are.
    /// </summary>
    private float mp(float a, float b, float c) {
    	return a;
    }

    /// <summary>
    /// Entries are drawn in the order they are added. Entries with empty text take their style's
    /// height, so they act as spacers or as logo-only rows.
    /// </summary>
    private void createEntries() {
		entries.Add(new CreditsContainer.Entry(string.Empty, styles.CreditsLogoCyvelioGames));
		entries.Add(new CreditsContainer.Entry("cyvelio games GmbH. All rights reserved.", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Producer", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Lukas Brenner", styles.credits));
		entries.Add(new CreditsContainer.Entry("Executive Producer", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Jens Ahrendt", styles.credits));
		entries.Add(new CreditsContainer.Entry("Game Designer", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Felix Harms", styles.credits));
		entries.Add(new CreditsContainer.Entry("Programmer", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Paul Riedel", styles.credits));
		entries.Add(new CreditsContainer.Entry("Anja Kessler", styles.credits));
		entries.Add(new CreditsContainer.Entry("Artists", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Moritz Kruse", styles.credits));
		entries.Add(new CreditsContainer.Entry("Jonas Pfeiffer", styles.credits));
		entries.Add(new CreditsContainer.Entry("Stefan Ebert", styles.credits));
		entries.Add(new CreditsContainer.Entry("Tobias Lenz", styles.credits));
		entries.Add(new CreditsContainer.Entry("Animator", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Rainer Vogt", styles.credits));
		entries.Add(new CreditsContainer.Entry("Level Design", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Moritz Kruse", styles.credits));
		entries.Add(new CreditsContainer.Entry("Kai Sommer", styles.credits));
		entries.Add(new CreditsContainer.Entry("QA", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Uwe Hartung", styles.credits));
		entries.Add(new CreditsContainer.Entry("Vertrieb", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Sven Albrecht", styles.credits));
		entries.Add(new CreditsContainer.Entry(string.Empty, styles.credits2));
		entries.Add(new CreditsContainer.Entry(string.Empty, styles.CreditsLogoALLEVEX));
		entries.Add(new CreditsContainer.Entry("© Northlight Pictures/Lizenz durch Meridian Licensing", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Enid Blyton® Fünf Freunde®", styles.credits2));
		entries.Add(new CreditsContainer.Entry("copyright ©2012 Harbor Rights Limited. All rights reserved.", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Artwork mit freundlicher Genehmigung von", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Falkenberg Verleih GmbH / Northlight Pictures / Meridian Licensing", styles.credits2));
		entries.Add(new CreditsContainer.Entry("Fotos: Dirk Mahler", styles.credits2));
		entries.Add(new CreditsContainer.Entry(string.Empty, styles.credits2));
		entries.Add(new CreditsContainer.Entry(string.Empty, styles.credits2));
		entries.Add(new CreditsContainer.Entry(string.Empty, styles.CreditsLogoQuavoVo));

		this.y_offset = Screen.height;
    }

    public override void OnDraw () {
    	// An empty list means the first draw. Setting last_time here makes the first scroll step
    	// cover only the time since this call.
    	if(entries.Count == 0) {
    		createEntries();
    		last_time = Time.realtimeSinceStartup;
    	}

		// automatically scroll down the content
    	var height = Screen.height * 0.33f;
    	var scroll_rect = new Rect(0, height, Screen.width, Screen.height - height);
    	
		// The view rect equals the position rect and the scroll position is zero, so the view
		// itself never scrolls. All movement comes from y_offset.
		GUI.BeginScrollView(scroll_rect, Vector2.zero, scroll_rect, false, false);
        var y = y_offset;

		var total_text_height = 0.0f;
		foreach (Entry entry in entries) {
			var s = entry.text;

            // Empty text is not sent for localization.
            if (s.Length > 0) {
                s = Localize_.Localize(s);
            }
			Vector2 size = entry.style.CalcSize(new GUIContent(s));
			float x = size.x;
			float h = size.y;

			// Logo entries use the fixed size set up in the Entry constructor instead of the
			// measured text size.
			if (entry.style.normal.background)
			{
				x = entry.style.fixedWidth;
				h = entry.style.fixedHeight;
			}

			// Centred horizontally. Each entry starts where the previous one ended.
			GUI.Label(new Rect((Screen.width - x) / 2.0f, y, x, h), s, entry.style);
			y += h;
			total_text_height += h;
		}

		// Moves 45 pixels per real-time second, so 0.5 s between draws moves 22.5 px. Real time
		// keeps the speed independent of Time.timeScale.
		y_offset -= (Time.realtimeSinceStartup - last_time) * 45;
		last_time = Time.realtimeSinceStartup;
		
		// Once y_offset + total_text_height < 0, the last entry's bottom edge is above the view,
		// and the list restarts from the bottom.
		if( y_offset < -total_text_height )  {
			y_offset = Screen.height;
		}

		// transparent button to detect hits on the content
    	if (GUI.Button(new Rect(0, 0, Screen.width,
                                Screen.height), "", styles.HiddenButton))
		{
		}
	    GUI.EndScrollView();
    }
}

[ExecuteInEditMode]
public class CreditsMenu : AExclusiveMenuPresenter {
    [Serializable]
	public class MenuContainer : Container {
		public CreditsContainer content_;
		public Box CreditsOverlayTop;
		public Box CreditsOverlayBottom;
		public Label CreditsHead;
	}

	public MenuContainer menu;
    private AExclusiveMenuPresenter mainMenu;

    /// <summary>
    /// Update depends on this reference, found by looking up a TitleMenuMain object.
    /// </summary>
    public void Start() {
    	// cache the main menu
		mainMenu = FindObjectOfType(typeof(TitleMenuMain)) as AExclusiveMenuPresenter;
	}
 
    public override void OnShow()
    {
        base.OnShow();
    }
    
    public void Update () {
        // Checked every frame, apart from the GUI, so releasing the left mouse button anywhere
        // leaves the credits.
        if (Input.GetMouseButtonUp(0) || Input.GetKeyDown(KeyCode.Escape)) {
            mainMenu.Show();
        }        
    }
    
    protected override void Init () {
        base.Init ();
    }
}
