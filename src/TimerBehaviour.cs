/*
 * Level clock exposed through a static instance; it counts up, or down after SetBackwards, in
 * fixed steps until stopped. Other code reads it in whole seconds or as minutes and seconds, and
 * ReduceTime takes time off.
 */
using UnityEngine;

public class TimerBehaviour : MonoBehaviour {

    public static TimerBehaviour instance = null;
    private float time = 0f;
    private bool frozenTimer = false;
    private bool backwards = false;

    public float GetTime()
    {
        return time;
    }

    public void StopTimer()
    {
        frozenTimer = true;
    }

    /// <summary>
    /// Lowers elapsed time when counting up and adds remaining time when counting down, never
    /// leaving it below 0.
    /// </summary>
    public void ReduceTime(float seconds)
    {
        if (backwards)
            time += seconds;
        else
            time -= seconds;
        if (time < 0)
            time = 0;
    }

    /// <summary>
    /// For 125.7 s, GetSeconds gives 5 and GetMinutes gives 2.
    /// </summary>
    public int GetSeconds()
    {
        return System.Convert.ToInt32(System.Math.Floor(time%60));
    }

    public int GetMinutes()
    {
        return System.Convert.ToInt32(System.Math.Floor(time/60));
    }

    public int GetTimeInSeconds()
    {
        return System.Convert.ToInt32(System.Math.Floor(time));
    }

    void Awake()
    {
        instance = this;
        Reset();
    }

    void OnDestroy()
    {
        instance = null; 
    }

    void FixedUpdate()
    {
        // Stops advancing once time reaches 5999, which reads as 99 minutes and 59 seconds;
        // counting down has no floor here, so Expired checks for 0 or below.
        if(!frozenTimer && time < 5999)
            if (!backwards)
                time += Time.fixedDeltaTime;
            else
                time -= Time.fixedDeltaTime;
    }

    /// <summary>
    /// Leaves the direction unchanged; SetBackwards switches to counting down, and nothing here
    /// switches back.
    /// </summary>
    public void Reset()
    {
        frozenTimer = false;
        time = 0;
    }

    /// <summary>
    /// Sets the starting time without clearing a freeze from StopTimer.
    /// </summary>
    public void SetBackwards(float seconds)
    {
        backwards = true;
        time = seconds;
    }

    public bool IsBackwards()
    {
        return backwards;
    }

    public bool Expired()
    {
        return time <= 0;
    }
}
