/*
 * Sizes an orthographic camera so one world unit spans 100 screen pixels, and can put the world
 * origin at the view's top-left. It follows landscape device rotation. In non-release builds it
 * draws a debug panel with scene, audio and language info, plus buttons that switch the I18n
 * language.
 */
using Obdalio;
using UnityEngine;

public class CameraBehaviour : MonoBehaviour
{   
    public GameObject player;
    
    public bool origin_is_top_left;

    void Start()
    {
        // Runs the sizing once at start so the first frame already has the right size and
        // position.
        LateUpdate();
    }

    void LateUpdate()
    {
        // Orthographic size is half the view height in units: a 768 pixel high screen gives 3.84,
        // so the view is 7.68 units tall.
        GetComponent<Camera>().orthographicSize = (Screen.height / 200.0f);
        
        if (origin_is_top_left)
        {
            // Placing the camera at half width and minus half height puts world (0,0) at the
            // top-left corner, with y going negative downward.
            gameObject.transform.position = new Vector3(Screen.width / 200.0f, -1.0f * (Screen.height / 200.0f), gameObject.transform.position.z);
        }
		
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft
			&& Screen.orientation != ScreenOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight
			&& Screen.orientation != ScreenOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
    }
	
	void OnGUI()
	{
		GUI.depth = -1000;
        if (!Singleton<GlobalSettings>.Instance.is_release_build)
		{
			GUI.Label(new Rect(Screen.width-90, Screen.height-160, 90, 20), Application.loadedLevelName);
			GUI.Button(new Rect(Screen.width-90, Screen.height-140, 90, 20), "ext. aud: " + MusicPlayerBehaviour.IsMusicPlaying());
			GUI.Button(new Rect(Screen.width-90, Screen.height-120, 90, 20), "pref lang: "+PlayerPrefs.GetString("PreferredLanguage"));
			
            if (GUI.Button(new Rect(Screen.width-90, Screen.height-100, 90, 20), "en"))
                Singleton<I18n>.Instance.language = SystemLanguage.English;
            if (GUI.Button(new Rect(Screen.width-90, Screen.height-80, 90, 20), "fr"))
                Singleton<I18n>.Instance.language = SystemLanguage.French;
            if (GUI.Button(new Rect(Screen.width-90, Screen.height-60, 90, 20), "it"))
                Singleton<I18n>.Instance.language = SystemLanguage.Italian;
            if (GUI.Button(new Rect(Screen.width-90, Screen.height-40, 90, 20), "de"))
                Singleton<I18n>.Instance.language = SystemLanguage.German;
            if (GUI.Button(new Rect(Screen.width-90, Screen.height-20, 90, 20), "es"))
                Singleton<I18n>.Instance.language = SystemLanguage.Spanish;
		}
	}
}
