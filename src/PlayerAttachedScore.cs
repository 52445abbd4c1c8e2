/*
 * Score popup that rides above the player and grows while attached, then detaches to show its
 * final value and is destroyed after liveTime. DetachScore settles the value, adds it to the
 * global score when it is kept, and unwinds the combo multipliers that IncreaseComboCounter
 * stacked up.
 */
using UnityEngine;

public class PlayerAttachedScore : SimpleScore
{
    /// <summary>
    /// ComboCounter and pointsScaleTimer are static, so every instance shares them, and each Awake
    /// resets the timer for all of them.
    /// </summary>
    private static int ComboCounter = 0;
    private bool attached = true;
    private bool addScoreAfterDetach = true;
    private static float pointsScaleTimer = 0;
    protected override void Awake()
    {
        attached = true;
        pointsScaleTimer = 0.0f;
        base.Awake();
    }

    protected override void Update()
    {
        if (attached)
        {
            // While attached, the popup follows the player 2.2 units up on every frame.
            SetPosition(player.gameObject.transform.position, new Vector3(0, 2.2f, 0));
            UpdateScore();
        }
        else if (addScoreAfterDetach)
        {
            timer += Time.deltaTime;
            if (timer >= liveTime)
            {
                OnScoreDestroyed();
                DestroyObject(gameObject);
            }
        }
        else
        {
            timer += Time.deltaTime;
            if (timer >= liveTime)
            {
                OnScoreDestroyed();
                DestroyObject(gameObject);
            }
        }
    }

    protected override void OnScoreDestroyed()
    {
        
    }

    public void DetachScore(bool addScore)
    {
        // A repeated call only warns; it still re-tints, adds the score again when kept, and
        // unwinds more multipliers.
        if (!attached)
        {
            Platform.Instance.LogWarning("Multiple Detach calls found!");
        }
        SetScore(scoreValue, false);
        animation.Play("AttachedScoreIn");
        if (addScore)
        {
            gameObject.renderer.materials[0].color = new Color(1.0f, 0.9f, 0.8f, 1.0f);
            // Start has already added initialScoreValue once, so a kept score adds its points.
            IncreaseGlobalScore(scoreValue);
        }
        else
            gameObject.renderer.materials[0].color = new Color(0.75f, 0.15f, 0.0f, 1.0f);
        // Undoes one multiplier step per counted combo, but never below 1: ComboCounter 3 with
        // Multiplier 2 ends at Multiplier 1 and ComboCounter 2.
        while(ComboCounter > 0 && score.Multiplier > 1)
        {
            score.Multiplier--;
            ComboCounter--;
        }
        attached = false;
        addScoreAfterDetach = addScore;
    }

    protected virtual void UpdateScore()
    {
        // Adds 5 points at most once per frame once 0.05 s have passed; any time left over is
        // dropped on reset.
        pointsScaleTimer += Time.deltaTime;
        if (pointsScaleTimer >= 0.05)
        {
            scoreValue += 5;
            pointsScaleTimer = 0.0f;
        }
        SetScore(scoreValue, true);
    }

    public void IncreaseComboCounter()
    {
        ComboCounter++;
        score.Multiplier++;
    }
}
