/*
 * Gives each MonoBehaviour subtype one instance that persists across scene loads: Instance
 * searches the scene first, otherwise adds the component to a new GameObject named after the type,
 * and OnDestroy clears the cache. The derived iPhone helper adjusts timing and weather on start,
 * follows landscape device orientation each frame, and calls a native message box.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class UnitySingleton<SubType> : MonoBehaviour where SubType : MonoBehaviour
{
    public virtual void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public void OnDestroy()
    {
        // With the cache cleared, the next Instance access searches or creates again.
        instance = null;
    }

    public static SubType Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SubType) FindObjectOfType(typeof(SubType));
                if (instance == null)
                {
                    GameObject obj = new GameObject(typeof(SubType).FullName);
                    instance = obj.AddComponent<SubType>();
                }
            }
            return instance;
        }
    }

    public void nop() { }

    static SubType instance;
}

public class iPhoneHelper : UnitySingleton<iPhoneHelper>
{
    void Start()
    {
        // A fixed timestep of 1/20 gives 20 physics updates per second.
        Time.fixedDeltaTime = 1 / 20f;

        // Screens 480 pixels wide or narrower disable weather effects.
        Singleton<GlobalSettings>.Instance.disable_weather_effects = (Screen.width <= 480);
    }

    void Update()
    {
        if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft &&
            Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        if (Input.deviceOrientation == DeviceOrientation.LandscapeRight &&
            Screen.orientation != ScreenOrientation.LandscapeRight)
        {
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
    }

    [DllImport ("__Internal")]
    private static extern bool _MessageBox(string title, string text);

	public static void MessageBox(string title, string text)
    {
        // On any other platform this does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            _MessageBox(title, text);
        }
    }
}
