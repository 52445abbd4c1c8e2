using UnityEngine;

/// <summary>
/// On start, reduces the timer by 2 seconds and shows "+2s" for a backwards timer or "-2s"
/// otherwise. Without a timer, nothing happens.
/// </summary>
public class TimeBonusEffect : AItemEffect {
	private TimerBehaviour timer;
	private float TIMER_REDUCTION = 2.0f;
	
	public override void OnStart() 
	{
		timer = TimerBehaviour.instance;
		if (timer) {
			timer.ReduceTime(TIMER_REDUCTION);
			if (timer.IsBackwards()) {
				NotifyUserBehaviour.Notify ("+2s");
			} else {
				NotifyUserBehaviour.Notify ("-2s");
			}
		}
	}
}
