/*
 * Shows two independent on-screen messages that fade out. Notify and Notify2 set a static text and
 * reset its alpha, Update lowers both alphas each frame, and OnGUI draws each label over the whole
 * screen with its alpha.
 */
using Obdalio;
using UnityEngine;
using Obdalio.GUI;

public class NotifyUserBehaviour : MonoBehaviour
{
    private GUIStyle style_1, style_2;
    
    static string message = string.Empty;
    static string message2 = string.Empty;
    static float alpha = 0.0f;
    static float angle = 0.0f;
    
    static float alpha2 = 0.0f;
    static float angle2 = 0.0f;
    
    void Start()
    {
        style_1 = Element.SetupStyle("notifyLabel");
        style_2 = Element.SetupStyle("notifyLabel2");
    }
	
    void OnGUI()
    {
		if(style_1 == null)
		{
			// Builds the styles here in case OnGUI runs before Start.
			Start();
		}
		
        GUI.depth = -100;
        GUI.skin = App.Instance.skin;
        
        GUIUtility.RotateAroundPivot(angle, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f - 140.0f));
        GUI.color = new Color(1, 1, 1, alpha);
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), message, style_1);
        
        GUIUtility.RotateAroundPivot(angle2, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f - 140.0f));
        GUI.color = new Color(1, 1, 1, alpha2);
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), message2, style_2);
        
        GUI.color = Color.white;
    }

    void Update()
    {
        // Dividing scaled deltaTime by timeScale gives a fall of about a third per real second:
        // from 1.2 the label stays fully opaque for 0.6 s and is gone after 3.6 s.
        alpha -= Time.deltaTime / (Time.timeScale * 3.0f);
        alpha2 -= Time.deltaTime / (Time.timeScale * 3.0f);
    }
    
    public static void Notify(string message)
    {
        NotifyUserBehaviour.message = message;
        alpha = 1.2f;
    }
    public static void Notify2(string message)
    {
        NotifyUserBehaviour.message2 = message;
        alpha2 = 1.2f;
    }
}
