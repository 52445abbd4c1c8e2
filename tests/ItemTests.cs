/*
 * Plays a level from PlayingTests.Level and has the skater enter item triggers by name, then
 * checks the skater, the camera, the timer, the score and Time.timeScale. Timed effects are
 * followed over seconds of play until they end. The weather items are checked through the
 * WeatherEffectInstancer children, and the board item through GlobalSettings and the result menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
	static Play Level() { return PlayingTests.Level(); }

	/// <summary>
	/// The effect components sit on the collector's own object, so checking that each one is
	/// disabled shows every timed effect has ended.
	/// </summary>
	static AItemEffect[] Effects() { return ItemBehaviourCollector.instance.GetComponents<AItemEffect>(); }

	[Fact]
	public void Pushes_boost_spring_and_teleporter()
	{
		var play = Level();
		play.Do("enter Boost");
		Assert.Equal(8, ASkater.instance.Velocity.x, 1);
		Assert.Contains("Boost", play.Drawn());
		play.Do("enter Spring");
		Assert.True(ASkater.instance.Velocity.y > 5);
		play.Do("enter Teleporter");
		// The teleporter moves the player to about x 74, and the Boost item picked up earlier is
		// inactive afterwards.
		Assert.Equal(74, Player.instance.transform.position.x, 0);
		Assert.False(Play.Find("Boost").activeSelf);
		play.NoExceptions();
	}

	[Fact]
	public void Timed_effects_last_their_time_a_second_pick_up_extends_them_and_then_they_end()
	{
		var play = Level();
		play.Do("enter BulletTime");
		Assert.Equal(0.5f, Time.timeScale);
		ItemBehaviour item = Play.Find("BulletTime").GetComponent<ItemBehaviour>();
		// Respawning the item makes it pickable again, so the second enter extends the running
		// slow-motion.
		item.Respawn(true);
		play.Do("exit BulletTime", "enter BulletTime");
		// After 9.5 seconds time still runs at half speed, and 0.6 seconds more end it.
		play.Do("seconds 9.5");
		Assert.Equal(0.5f, Time.timeScale);
		play.Do("seconds 0.6");
		Assert.Equal(1, Time.timeScale);

		play.Do("enter FastForward");
		Assert.Equal(2, Time.timeScale);
		play.Do("enter SpeedLimit", "enter ScoreMultiplier", "enter ZoomOut", "enter CamFlip");
		// While the effects run, the max speed is 16, the multiplier 2 and the zoom 1.4. After 12
		// seconds they are back to 8, 1 and 2.8.
		Assert.Equal(16, RigidSkater.instance.maxSpeed);
		Assert.Equal(2, ScoreCounter.instance.Multiplier);
		Assert.Equal(1.4f, FollowerCam.instance.orthoDistanceScale);
		Assert.True(GameObject.Find("Main Camera").animation.IsPlaying("FlipCamera_Rotation"));
		play.Do("seconds 12");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(8, RigidSkater.instance.maxSpeed);
		Assert.Equal(1, ScoreCounter.instance.Multiplier);
		Assert.Equal(2.8f, FollowerCam.instance.orthoDistanceScale);
		Assert.All(Effects(), e => Assert.False(e.enabled));
		play.NoExceptions();
	}

	[Fact]
	public void Score_items_time_bonus_letters_and_a_new_board()
	{
		var play = Level();
		play.Do("enter ScoreMultiplier", "enter ExtraPoints");
		Assert.Equal(200, ScoreCounter.instance.Score);
		play.Do("seconds 3");
		float before = TimerBehaviour.instance.GetTime();
		play.Do("enter TimeBonus");
		// The bonus takes 2 seconds off the timer, and one 1/60 frame still passes, checked to one
		// decimal place.
		Assert.Equal(before - 2 + 1 / 60f, TimerBehaviour.instance.GetTime(), 1);
		Assert.Contains("-2s", play.Drawn());
		Assert.False(GlobalSettings.Instance.IsBoardUnlocked(1));
		play.Do("enter Skateboard");
		Assert.True(GlobalSettings.Instance.IsBoardUnlocked(1));
		Assert.True(LevelResultMenu.instance.ShowBoardUnlocked);
		Assert.Contains("New board!", play.Drawn());
	}

	[Fact]
	public void Float_lifts_the_skater_out_of_control_for_a_while()
	{
		var play = Level();
		play.Do("enter Float", "seconds 1");
		Assert.False(ASkater.instance.controllable);
		Assert.True(Player.instance.transform.position.y > 1);
		play.Do("seconds 2");
		Assert.True(ASkater.instance.controllable);
	}

	[Fact]
	public void Oil_speeds_up_a_puddle_slows_down_toxic_paralyses()
	{
		var play = Level();
		// Accelerate is held so the speed changes from Oil and Puddle can be seen against 8.
		play.Do("hold Accelerate 1", "enter Oil", "frames 10");
		Assert.True(ASkater.instance.Velocity.x > 8.1f);
		play.Do("exit Oil", "enter Puddle", "frames 10");
		Assert.True(ASkater.instance.Velocity.x < 8);
		play.Do("exit Puddle", "enter Toxic");
		Assert.False(ASkater.instance.controllable);
		play.Do("seconds 2.1");
		Assert.True(ASkater.instance.controllable);
	}

	[Fact]
	public void Weather_items_start_rain_and_snow_that_stop_after_their_time_and_on_respawn()
	{
		var play = Level();
		WeatherEffectInstancer weather = Object.FindObjectOfType(typeof(WeatherEffectInstancer)) as WeatherEffectInstancer;
		play.Do("enter AmbientRain");
		Assert.Contains("It's raining!", play.Drawn());
		WeatherEffectObject rain = weather.GetComponentsInChildren<WeatherEffectObject>().Single();
		Assert.Equal(WeatherEffectInstancer.WeatherEffects.WFX_RAIN, rain.effectId);
		Assert.True(rain.IsEmitting());
		play.Do("seconds 5.5");
		Assert.False(rain.IsEmitting());
		play.Do("enter AmbientSnow");
		Assert.Contains("It's snowing!", play.Drawn());
		// A crash followed by 2.1 seconds removes every weather object.
		play.Do("contact Crash", "seconds 2.1");
		Assert.Empty(weather.GetComponentsInChildren<WeatherEffectObject>());
	}
}
