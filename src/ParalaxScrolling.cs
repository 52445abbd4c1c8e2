/*
 * Slides a background layer sideways as the camera moves through the level. The camera's x divided
 * by the level width gives a clamped ratio, which interpolates between limits derived from the
 * screen aspect; in survival mode the layer stays put.
 */
using UnityEngine;

public class ParalaxScrolling : MonoBehaviour
{
    private LevelBehaviour level;
    private GameObject main_camera;
    public float r;
    public float depth = 20.0f;
    public float width = 2.048f;
    public float height = 1.024f;
    public float height_offset = 0.75f;
    public float width_offset = 0.75f;


    void Awake()
    {
        level = GameObject.Find("Level").GetComponent<LevelBehaviour>();
		Shuffle_.Assert(level != null, "Level not found");

        main_camera = GameObject.Find("Main Camera");
		Shuffle_.Assert(main_camera != null, "Camera not found");
    }

    private float round_to_pixel(float x)
    {
        // Truncates toward zero to two decimals: -4.587 becomes -4.58.
        return (int)(x * 100 ) / 100f;
    }
    void LateUpdate()
    {
		// A camera at x=50 in a level 200 wide gives r=0.25, a quarter of the way from x_left to
		// x_right.
		r = main_camera.transform.position.x / level.width;
    	r = Mathf.Clamp01(r);
		float screen_aspect = (float)Screen.width /(float) Screen.height;
		float x_left = -3.84f*screen_aspect+5.12f-width_offset; 
		float x_right = 3.84f*screen_aspect+5.12f-width_offset-width*10f; 
        if (!level.IsInSurvivalMode())
        	this.transform.position = new Vector3(
        		Mathf.Lerp(x_left, x_right, r),
        		round_to_pixel(-3.83f-height_offset),
        		depth
        	);
    }
}
