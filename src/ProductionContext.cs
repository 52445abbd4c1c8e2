/*
 * Bootstraps the application. Awake frees memory on Android, and the first Update sets up the app,
 * the language, the string and font hooks, the loading screen and the screen resolution, then
 * registers the scene controllers and opens the root route. Later Update calls return at once. The
 * font hook shrinks fonts on narrower screens, and the string hook swaps in translations wherever
 * a view displays text.
 */
using UnityEngine;
using Obdalio;
using System.Linq;
public class ProductionContext : Obdalio.Modules.Scene.Context
{
    public Font EmilyStrange_tiny, EmilyStrange08, EmilyStrange14, EmilyStrange20, EmilyStrange32, EmilyStrange48;
	public Font PillowgoatPOO12, PillowgoatPOO18, PillowgoatPOO24, PillowgoatPOO28, PillowgoatPOO36, PillowgoatPOO48;
	public GUISkin guiSkin;
    
	void Awake()
    {
        Singleton<Platform>.Instance.LogWarning("Entered " + this);
        
        if (Application.platform == RuntimePlatform.Android)
        {
			// Android builds turn off score spawning and free unused assets at startup.
			Singleton<GlobalSettings>.Instance.do_not_spawn_scores = true;
        	Resources.UnloadUnusedAssets();
        }
	}
	bool initialized;
	void Update ()
	{
		if (initialized)
			return;
		// The flag is set before the work, so the setup runs only once even though Update keeps
		// being called.
		initialized = true;
		
		App.Instance.skin = guiSkin;
        iPhoneHelper.Instance.nop();
		App.Instance.Init();
		GlobalSettings.application_is_editor = Application.isEditor;
		I18n.platform_hack_mac = Application.platform;
		// The language follows the system language reported by Platform.
		Singleton<I18n>.Instance.language = Platform.systemLanguage;
        Singleton<Platform>.Instance.Log("ProductionContext: " + 0);
		//the below is a hack to map a value to another value. This is used to replace strings with localized ones.
		Obdalio.AView.StringModification =
			delegate(string s)
			{
				// Strings without a translation pass through unchanged.
				if (Singleton<I18n>.Instance.HasTranslation(s))
				    return Singleton<I18n>.Instance.GetText(s);
				return s;
			};
        Singleton<Platform>.Instance.Log("ProductionContext: " + 1);
		//Below is a hack do to stupid performance issues with fonts that are too big or unicode fonts.
		AView.MapFont = delegate (Font f)
		{
            // Screens at least 960 wide keep each font; widths from 321 to 959 get smaller fonts
            // from the same family; at 320 or narrower, every listed name maps to
            // EmilyStrange_tiny.
            if (Screen.width >= 960)
                return f;
            if (Screen.width > 320)
            {
		        switch (f.name)
                {
                    case "EmilyStrange": return EmilyStrange08;
                    case "EmilyStrange14": return EmilyStrange08;
                    case "EmilyStrange20": return EmilyStrange08;
                    case "EmilyStrange32": return EmilyStrange08;
                    case "EmilyStrange48": return EmilyStrange14;

                    case "PillowgoatPOO": return PillowgoatPOO12;
                    case "PillowgoatPOO18": return PillowgoatPOO12;
                    case "PillowgoatPOO24": return PillowgoatPOO18;
                    case "PillowgoatPOO28": return PillowgoatPOO18;
                    case "PillowgoatPOO36": return PillowgoatPOO18;
                    case "PillowgoatPOO48": return PillowgoatPOO18;
                }
            }
            else
            {
		        switch (f.name)
                {
                    case "EmilyStrange": return EmilyStrange_tiny;
                    case "EmilyStrange14": return EmilyStrange_tiny;
                    case "EmilyStrange20": return EmilyStrange_tiny;
                    case "EmilyStrange32": return EmilyStrange_tiny;
                    case "EmilyStrange48": return EmilyStrange_tiny;
                    case "PillowgoatPOO": return EmilyStrange_tiny;
                    case "PillowgoatPOO18": return EmilyStrange_tiny;
                    case "PillowgoatPOO24": return EmilyStrange_tiny;
                    case "PillowgoatPOO28": return EmilyStrange_tiny;
                    case "PillowgoatPOO36": return EmilyStrange_tiny;
                    case "PillowgoatPOO48": return EmilyStrange_tiny;
                }
            }

            // Names that are not listed, such as EmilyStrange08 on a 480-wide screen, are logged
            // and returned unchanged.
            Singleton<Platform>.Instance.LogError("cannot map font" + f.name);
			return f;
		};
        Singleton<Platform>.Instance.Log("ProductionContext: " + 2);

        Obdalio.Modules.Scene.Module.OnPreLoadLevel = delegate (string level, AsyncOperation asop)
		{
			//create a loading screen and wait for the async operation to complete:
			LoadingScreen.Instance.asop = asop;
			// Each scene load shows the loading screen, which is given the async operation to
			// track.
			LoadingScreen.Instance.enabled = true;
		};

		if (
			Application.platform != RuntimePlatform.IPhonePlayer &&
			Application.platform != RuntimePlatform.Android &&
			!Singleton<GlobalSettings>.Instance.simulate_iphone_resolution)
		{
			// Desktop builds pick the widest supported resolution and go fullscreen.
			Resolution res = (from x in Screen.resolutions orderby x.width descending select x).ToArray()[0];
			Screen.SetResolution(res.width, res.height, true);
		}
		if(Singleton<GlobalSettings>.Instance.simulate_iphone_resolution)
		{
			// Simulation uses a 960x640 window instead.
			Screen.SetResolution(960,640, false);
		}
		// This runs only on the first frame, after the hooks above are in place.
		__Start();
	}

	void __Start ()
	{
        Singleton<Platform>.Instance.Log("ProductionContext.Start()");
		// Controllers must be registered before the Execute call below, which resolves "/" to the
		// title controller.
		App.Instance.Menu.Add(new SplashSceneController());
		App.Instance.Menu.Add(new TitleSceneController());
		App.Instance.Menu.Add(new StorySceneController());
		App.Instance.Menu.Add(new EditorSceneController());
		App.Instance.Menu.Add(new LevelSceneController());
		App.Instance.Menu.Add(new GarageSceneController());
		App.Instance.Menu.Add(new OutroSceneController());
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			GameCenterHelper.Instance.initialize();
		
		App.Instance.Menu.Execute("/");
        Singleton<Platform>.Instance.Log("End Of ProductionContext.Start()");
	}
}
