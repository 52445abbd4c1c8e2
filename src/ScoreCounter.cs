/*
 * Keeps the player's score, a combo multiplier and the largest single gain. Scores are capped at
 * MAX_SCORE, and DecreaseMultiplier keeps the multiplier at 1 or more. Start resets all three
 * values, and Awake publishes the instance statically.
 */
using UnityEngine;

public class ScoreCounter : MonoBehaviour
{
    private int score = 0;

    public static ScoreCounter instance = null;
    public static int MAX_SCORE = 999999999;

    public int Score {
        get {
            return score;
        }

		// Any assignment above the current score plays the bonus sound, including the += in both
		// add methods; lowering it to the cap plays nothing.
		set {
			if (value > score) {
				MusicPlayerBehaviour.instance.fireAndForget(MusicPlayerBehaviour.eSFXId.SCORE_BONUS);
			}
			score = value;
		}
	}

    public int Multiplier { get; set; }

    //Calculates the highest amount of score gained in one go. Highest so far...
    public int HighestCombo { get; set; }


    public void AddScore(int value)
    {
        Score += value;

        if (Score >= MAX_SCORE)
        {
            Score = MAX_SCORE;
        }

        //Calculate the highest combo so far
        if (value > HighestCombo)
        {
            HighestCombo = value;
        }

    }

    /// <summary>
    /// With value 50 and Multiplier 3, 150 is added and becomes HighestCombo if it beats the old
    /// one.
    /// </summary>
    public void AddScoreAndMultiply(int value)
    {
		int score_value = value * Multiplier;
		
        Score += score_value;

        if (Score >= MAX_SCORE)
        {
            Score = MAX_SCORE;
        }

        
        //Calculate the highest combo so far
        if (score_value > HighestCombo)
        {
            HighestCombo = score_value;
        }

    }

    public void IncreaseMultiplier()
    {
        Multiplier = Multiplier + 1;
    }

    public void DecreaseMultiplier()
    {
        Multiplier = Multiplier - 1;
        if (Multiplier < 1)
        {
            Multiplier = 1;
        }
    }

    public void Start()
    {
        Score = 0;
        Multiplier = 1;
        HighestCombo = 0;
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
