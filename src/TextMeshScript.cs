/*
 * Counting score text for a grind or jump that hovers 2 units above the player and ticks up one
 * point every 0.1 s while attached. A grind score detaches when the skater lands, jumps or crashes
 * and adds its count to the score total. It then plays a disappear animation while scaling and
 * holding its position, and destroys itself when that animation ends.
 */
using UnityEngine;

public class TextMeshScript: MonoBehaviour 
{
    public enum ScoreType
    {
        Grind,
        Jump
    }
    int scoreValue = 0;
    float timer = 0;
    public float scaleHelper = 1.0f;
    Player player;
    ASkater skaterStateObject;
    TextMesh scoreMesh;
    public Vector3 disappearOffset = new Vector3(0, 0, 0);
    ScoreCounter score = null;
    Vector3 disappearStartPosition;
    public ScoreType typeOfScore;
    enum TextMeshState
    {
        AttachedToPlayer,
        DetachAndOutro
    }
    /// <summary>
    /// Starts as AttachedToPlayer, the enum's first member and default value.
    /// </summary>
    TextMeshState currentState;

	void Start () 
    {
        scoreMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
        scoreMesh.text = scoreValue.ToString();
        player = Player.instance;
        if (player != null)
            gameObject.transform.position = player.transform.position + new Vector3(0, 2, 0);
        
        skaterStateObject = ASkater.instance;
        // Stops whatever the Animation component started on its own, so the disappear clip runs
        // only after detaching.
        animation.Stop();
        
        score = ScoreCounter.instance;
	}
	
	void Update () {
        timer += Time.deltaTime;
	    switch(currentState)
        {
            case TextMeshState.AttachedToPlayer:
                if (scoreMesh != null)
                {
                    if(timer >= 0.1)
                    {
                        scoreValue++;
                        timer = 0.0f;
                        scoreMesh.text = scoreValue.ToString();
                        // Grows the character size by 2 percent per tick until it reaches 0.5, and
                        // can pass it slightly: 0.499 becomes about 0.509.
                        if (scoreMesh.characterSize < 0.5f)
                            scoreMesh.characterSize = scoreMesh.characterSize + scoreMesh.characterSize*0.02f;
                    }
                }
                if (player != null)
                {
                    gameObject.transform.position = player.transform.position + new Vector3(0, 2, 0);
                }
                // Only grind scores leave this state; a jump score keeps following the player.
                if (skaterStateObject != null && typeOfScore == ScoreType.Grind)
                {
                    if (skaterStateObject.IsOnGround || skaterStateObject.Jumps || skaterStateObject.IsCrashed)
                    {
                        currentState = TextMeshState.DetachAndOutro;
                        // Half speed doubles the clip's play time, which also delays destruction
                        // because that waits for normalizedTime 1.
                        animation["ScoreText_Dissappear"].speed = 0.5f;
                        animation.Play("ScoreText_Dissappear");
                        disappearStartPosition = gameObject.transform.position;
                        timer = 0.0f;
                        if (score != null)
                        {
                            // Adds the raw count to Score, without the multiplier that SimpleScore
                            // applies through AddScoreAndMultiply.
                            score.Score = score.Score + scoreValue;
                        }
                    }
                    
                }
                
            break;

            case TextMeshState.DetachAndOutro:
                // The scale compounds every frame: with scaleHelper 0.98, the text is at about
                // 0.30 of its size after 60 frames.
                scoreMesh.transform.localScale = scoreMesh.transform.localScale * scaleHelper;
                gameObject.transform.position = disappearStartPosition + disappearOffset;
                if (animation["ScoreText_Dissappear"].normalizedTime >= 1)
                {
                    DestroyObject(gameObject);
                    Platform.Instance.Log("counter destroyed");
                }
            break;
        }
	    
	}	
}
