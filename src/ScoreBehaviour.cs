/*
 * Per-frame stats tracker on the skater. It counts jumps reported through OnSkaterJumps and adds
 * frame time to grindTime while the current move is a GrindMove. Every frame it pushes the jump
 * count, grind time and an FPS estimate to UnityHelpers.updateStats.
 */
using UnityEngine;

/// <summary>
/// check here the game conditions and what score to add
/// </summary>

public class ScoreBehaviour : MonoBehaviour 
{
    private ASkater skater;
    
    private int jumps;
    private float grindTime;
    
    private float lastTime;
    private int fps; //For framerating .
	private int updateFrame=14;
    
    public void Awake()
    {
        skater = GetComponent<ASkater>();
    }

    // ========================= SKATER STUFF ============================================

    public void OnSkaterJumps()
    {
        jumps++;
    }

    // ================================== SCORE UPDATE =======================================
    
    public void Update(){
        if (skater.Moves.Current is GrindMove)
            grindTime += Time.deltaTime;

        UnityHelpers.updateStats(jumps.ToString(),"Jumps");
        UnityHelpers.updateStats(grindTime.ToString(),"GrindTime");

        UnityHelpers.updateStats(calcFPS().ToString(), "FPS");
    }
    // ================================ LEVEL SCORE =========================================
    public int calcFPS(){
		// FPS is recomputed only every 14th rendered frame, as the average over those 14 frames.
		// For example, 0.5 s elapsed gives 1 / (0.5 / 14) = 28 fps. On all other frames the cached
		// value is returned.
		if (Time.renderedFrameCount % this.updateFrame != 0) {
			return this.fps;
		}
        float timeNow = Time.realtimeSinceStartup;
        float framerate = 1.0f/((timeNow-this.lastTime)/this.updateFrame);
        this.lastTime = timeNow;
		return this.fps = Mathf.FloorToInt(framerate);
    }
}
