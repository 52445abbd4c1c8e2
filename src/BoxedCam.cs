using UnityEngine;
using Obdalio;
using Obdalio.Util;

[ExecuteInEditMode]
public class BoxedCam : MonoBehaviour {

	// Use this for initialization
	public void Start () 
	{
		// The gameplay scene uses the full screen with no forced aspect ratio.
		if(Application.loadedLevelName == "Level")
		{
			// IN GAME! Set the rect to the whole screen
			this.camera.rect = new Rect(0, 0, 1, 1);
			ScreenUtil.force_aspect_ratio = 0.0f;
			return;
		}

		ScreenUtil.force_aspect_ratio = 4.0f/3.0f;

		AddBoxes();

		CreateClearCam();
	}
	
	/// <summary>
	/// Letterboxes or pillarboxes the camera to 4:3. On a 16:9 screen the ratio is 1.778/1.333 =
	/// 1.333, which gives width 0.75 and x 0.125.
	/// </summary>
	private void AddBoxes()
	{
		// Change me to your default aspect
		float _MaxAspect = 4.0f/3.0f;
		float _FullAspect = (float)Screen.width/(float)Screen.height;
	    float _Aspect =  _FullAspect / _MaxAspect;
		      
		Camera _Cam = this.GetComponent<Camera>();
	
		//If our aspect is too slim, we crop the tops
		if(_Aspect < 1.0f)
		{
			Rect _Rect = _Cam.rect;
			_Rect.width = 1.0f;
			_Rect.height = _Aspect;
			_Rect.x = 0.0f;
			_Rect.y = (1.0f - _Aspect) / 2.0f;
			
			_Cam.rect = _Rect;
		}
		//If our aspect is too large, we crop the sides
		else
		{
			float _NewWidth = 1.0f / _Aspect;
			Rect _Rect = _Cam.rect;
			_Rect.width = _NewWidth;
			_Rect.height = 1.0f;
			_Rect.x = (1.0f - _NewWidth) / 2.0f;
			_Rect.y = 0.0f;
			
			_Cam.rect = _Rect;
		}
		
		//Set the background to black so the sides don't look like clouds
		_Cam.backgroundColor = Color.black;
	}

	/// <summary>
	/// A backmost camera that clears to black fills the bars outside the rect. It is found by name,
	/// so only one is created.
	/// </summary>
	private void CreateClearCam()
	{
		if(GameObject.Find("ClearCam") == null)
		{
			GameObject _ClearCam = new GameObject("ClearCam");
			_ClearCam.AddComponent<Camera>();
			
			_ClearCam.camera.backgroundColor = Color.black;
			_ClearCam.camera.clearFlags = CameraClearFlags.SolidColor;
			_ClearCam.camera.depth = -10000;
		}
	}
}
