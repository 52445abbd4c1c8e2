/*
 * Floating score text that adds its value to the global ScoreCounter once on Start and destroys
 * itself after liveTime seconds. The text shows the initial value plus scoreValue, either as a
 * multiplier expression or as the product. Subclasses override Update and OnScoreDestroyed to
 * change that lifetime.
 */
using UnityEngine;

public class SimpleScore : MonoBehaviour 
{
    protected int scoreValue = 0;
    public float liveTime = 1.0f;
    public int initialScoreValue = 100;
    protected float timer = 0.0f;

    protected Player player;
    protected TextMesh scoreMesh;
    protected ScoreCounter score;
    public Vector3 positionOffset = new Vector3(0, 0, 0);

    /// <summary>
    /// Caches the text mesh and the player and score singletons, then shows the starting multiplier
    /// form.
    /// </summary>
    protected virtual void Awake()
    {
        scoreMesh = gameObject.GetComponent(typeof(TextMesh)) as TextMesh;
        player = Player.instance;
        score = ScoreCounter.instance;
        SetScore(0, true);
    }

    void Start () 
    {
        // scoreValue is 0 here unless something set it between Awake and Start.
        IncreaseGlobalScore(initialScoreValue + scoreValue);
	}

    protected virtual void Update()
    {
        timer += Time.deltaTime;

        if (timer >= liveTime)
        {
            OnScoreDestroyed();
            DestroyObject(gameObject);
        }
    }
    protected virtual void OnScoreDestroyed()
    {

    }

    protected void IncreaseGlobalScore(int value)
    {
        if (score != null)
            score.AddScoreAndMultiply(value);
    }

    public void SetScore(int value, bool multipierForm)
    {
        scoreValue = value;
        // Unity's bool test on the counter: without a live counter the value is stored but the
        // text is left alone.
        if (score)
        {
            int mult = score.Multiplier;
            // With multiplier 3, initialScoreValue 100 and value 20, this shows 3 x 120, while the
            // product form shows 360.
            if (multipierForm)
                scoreMesh.text = mult.ToString() + " x " + (initialScoreValue + scoreValue).ToString();
            else
                scoreMesh.text = (mult * (initialScoreValue + scoreValue)).ToString();
        }
    }

    public void SetCharacterSize(float newSize)
    {
        if (gameObject != null)
        {
            TextMesh text = gameObject.GetComponent<TextMesh>();

            if (text != null)
                text.characterSize = newSize;
            else
                Platform.Instance.LogWarning("TextMesh not found in score object");
        }
    }

    public void SetPosition(Vector3 position, Vector3 offset)
    {
        // Keeps the object's own z and sets x and y to position plus offset plus positionOffset,
        // then shifts one unit right; position (4,1,0), offset (0,2.2,0) and no positionOffset
        // give (5,3.2,z).
        Vector3 pos = new Vector3(position.x + offset.x + positionOffset.x,
                                                position.y + offset.y + positionOffset.y, transform.position.z);
        transform.position = pos + new Vector3(1f, 0, 0);
    }

    public void SetLifeTime(float time)
    {
        liveTime = time;
    }

}
