/*
 * Sets up the skater's character for the level's city and runs the player's life in a level.
 * PlayerConfig swaps the skater's model, binds clips to move slots and restyles its renderers.
 * Player is a singleton component: Awake picks the config for the city, and Start resets the
 * timer, score and items and places the skater at the leftmost spawn. Trigger and collision
 * callbacks handle checkpoints, crashes, item pickups and the level end, and Update respawns the
 * skater when it leaves the level span. Move state changes create or settle a floating combo
 * score, and last_score_x stops scores from spawning again until the player has moved further
 * right.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Models;

/// <summary>
/// Serialized set of mesh, texture and animation clips for one character, filled in the inspector
/// and applied to a RigidSkater through Apply.
/// </summary>
[Serializable]
public class PlayerConfig
{
	public string name;
	public GameObject mesh;
	public Texture texture;
	public AnimationClip airpose_loop;
	public AnimationClip fail;
	public AnimationClip grind;
	public AnimationClip grind1;
	public AnimationClip grind2;
	public AnimationClip idle;
	public AnimationClip jump1;
	public AnimationClip jump2;
	public AnimationClip jump3;
	public AnimationClip land;
	public AnimationClip lean_back;
	public AnimationClip lean_forward;
	public AnimationClip roll;
	public AnimationClip stand;
	public AnimationClip start;
	public AnimationClip win;

	/// <summary>
	/// Replaces the skater's model with a new instance of mesh, parented at zero offset and turned
	/// 90 degrees about Y. It then writes clips into fixed slots: index 0 of each move list and
	/// indices 0 to 2 of jumpMoves, so those lists must already hold that many entries or the
	/// indexing throws. The roll clip serves both rolling and acceleration, and fail serves both
	/// fall and crash.
	/// </summary>
	public void Apply( RigidSkater skater )
	{
		UnityEngine.Object.Destroy( skater.skaterModel );
		skater.skaterModel = UnityEngine.Object.Instantiate( mesh ) as GameObject;
		skater.skaterModel.transform.parent = skater.transform;
		skater.skaterModel.transform.localPosition = Vector3.zero;
		skater.skaterModel.transform.localRotation = Quaternion.Euler( 0, 90, 0 );
		skater.skaterModel.transform.localScale = Vector3.one;
	
		// some clips to not have animation types set, so we set them right here
		start.wrapMode = WrapMode.Once;
		airpose_loop.wrapMode = WrapMode.Loop;
		// ClampForever keeps showing the last frame of a lean once the clip ends, so the pose is
		// held.
		lean_back.wrapMode = lean_forward.wrapMode = WrapMode.ClampForever;

		skater.Moves.airMoves.list[0].animationClip = airpose_loop;
		skater.Moves.fallMoves.list[0].animationClip = fail;
		skater.Moves.crashMoves.list[0].animationClip = fail;
		skater.Moves.grindMoves.list[0].animationClip = grind;
		skater.Moves.idleMoves.list[0].animationClip = idle;
		// jumps
		skater.Moves.jumpMoves.list[0].animationClip = jump1;
		skater.Moves.jumpMoves.list[1].animationClip = jump2;
		skater.Moves.jumpMoves.list[2].animationClip = jump3;
		skater.Moves.landMoves.list[0].animationClip = land;
		skater.leanBackwardClip = lean_back;
		skater.leanForwardClip = lean_forward;
		skater.Moves.rollingMoves.list[0].animationClip = roll;
		skater.Moves.accelerationMoves.list[0].animationClip = roll;
		skater.Moves.winMoves.list[0].animationClip = win;
		
		// Every renderer gets the unlit texture shader, except objects whose names contain one of
		// the four substrings, which get the alpha-blended particle shader. All of them then get
		// the config texture, black color and specular, and mid-grey emission. Reading r.material
		// gives each renderer its own material instance.
		foreach( Renderer r in skater.skaterModel.GetComponentsInChildren<Renderer>() )
		{
			r.material.shader = Shader.Find( "Unlit/Texture" );

			if( r.gameObject.name.Contains( "bmx" ) ||
				r.gameObject.name.Contains( "bonanza" ) ||
				r.gameObject.name.Contains( "rad" ) ||
				r.gameObject.name.Contains( "bike" ) )
				r.material.shader = Shader.Find( "Mobile/Particles/Alpha Blended" );

			r.material.mainTexture = texture;
			r.material.SetColor("_Color", Color.black);
			r.material.SetColor("_SpecColor", Color.black);
			r.material.SetColor("_Emission", new Color(0.5f, 0.5f, 0.5f, 1.0f));
		}

	}
}

/// <summary>
/// Represents the logical presence of a player in the current level. This class is responsible
/// for listening to trigger events and acting accordingly. It also causes the respawn of the player,
/// when he leaves the horizontal bounds of the level. See body of Update().
/// </summary>
public class Player : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened Player.
	/// </summary>
	public static Player instance = null;

	private Vector3 lastRespawnPoint_; // respawn position
	/// <summary>
	/// Score saved at the last checkpoint; Respawn restores it and FindLeftmostRespawnPoint resets
	/// it to 0.
	/// </summary>
	private int lastPoints = 0;

	public Vector3 lastRespawnPoint
	{
		get
		{
			return lastRespawnPoint_;
		}

		set
		{
			// Every stored point gets z forced to -0.5, so points taken from trigger transforms
			// keep the player on one depth plane; for example (12, 3, 4) is stored as (12, 3,
			// -0.5).
			lastRespawnPoint_ = new Vector3( value.x, value.y, -0.5f );
		}
	}

	private LevelBehaviour level;
	private RigidSkater skater;
	private ItemBehaviourCollector collector;
	private ScoreCounter score;
	private GameObject attachedScore = null;

	public List<PlayerConfig> playerConfigs;

	/// <summary>
	/// Raised by each Respawn; in survival mode the call that raises it past 2 ends the level
	/// instead of placing the player.
	/// </summary>
	public int respawn_counter = 0;

	/// <summary>
	/// Sorts the level's SpawnTriggers by x, ascending, and takes the first. With no triggers it
	/// falls back to x = min(2, width / 2) and y = 2.5, so a width of 3 gives x 1.5 and a width of
	/// 10 gives x 2.
	/// </summary>
	public void FindLeftmostRespawnPoint()
	{
		SpawnTrigger[] spawns = level.GetComponentsInChildren<SpawnTrigger>();
		if( spawns.Length > 0 )
		{
			// sort by position ascending
			Array.Sort( spawns, (a, b) => { return( a.transform.position.x.CompareTo(b.transform.position.x) ); } );

			lastRespawnPoint = spawns[0].transform.position;
		}
		else
		{
			lastRespawnPoint = new Vector3( Mathf.Min( 2f, (level.width / 2f) ), 2.5f, -0.5f );
		}

		lastPoints = 0;
	}

	/// <summary>
	/// Awake this instance. Is the first method which is called, even before 'instance' gets a valid object.
	/// </summary>
	void Awake()
	{
        instance = this;

        skater = GetComponent<RigidSkater>();

		level = LevelBehaviour.instance;
		level.Initialize();

		switch( LevelBehaviour.instance.city )
		{
			case Level.eCity.NEW_YORK:
				playerConfigs[3].Apply( this.skater );
				break;
			case Level.eCity.LONDON:
				playerConfigs[1].Apply( this.skater );
				break;
			case Level.eCity.PARIS:
				playerConfigs[2].Apply( this.skater );
				break;
			case Level.eCity.MOSCOW:
				playerConfigs[0].Apply( this.skater );
				break;
			case Level.eCity.BEACH:
				playerConfigs[4].Apply( this.skater );
				break;
			default:
				playerConfigs[0].Apply( this.skater );
				break;
		}

		collector = ItemBehaviourCollector.instance;

		attached_score_prefab = Resources.Load( "Prefabs/Scoring/AttachedScorePrefab" ) as GameObject;
		simple_score_prefab = Resources.Load( "Prefabs/Scoring/SimpleScorePrefab" ) as GameObject;
	}

	/// <summary>
	/// Called at the end of the life cycle of this instance.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
	}

	public float last_score_x = -10000f;

	/// <summary>
	/// Called right before the first Update() frame.
	/// </summary>
	public void Start()
	{
		skater.Init();
		skater.Moves.StateChange += OnStateChange;

		attachedScore = null;

		FindLeftmostRespawnPoint();
		Respawn();

		EnableInput();

		// remove all items
		if( collector != null )
			collector.RemoveItems( true );

		TimerBehaviour timer = TimerBehaviour.instance;
		if( timer != null )
			timer.Reset();

		this.score = ScoreCounter.instance;
		if( score != null )
			score.Start();
	}
	
	/// <summary>
	/// Removes skater control, the input buttons in children and the HUD, skipping any that are
	/// missing. EnableInput mirrors this and also forces the idle move before restoring control.
	/// </summary>
	public void DisableInput()
	{
		RigidSkater playerController = gameObject.GetComponent( typeof( RigidSkater ) ) as RigidSkater;
		if( playerController != null )
			playerController.controllable = false;

		PlayerInputButtons but = gameObject.GetComponentInChildren<PlayerInputButtons>();
		if( but != null )
			but.enabled = false;

		if( IngameHUD.instance != null )
			IngameHUD.instance.enabled = false;
	}

	public void EnableInput()
	{
		RigidSkater playerController = gameObject.GetComponent( typeof( RigidSkater ) ) as RigidSkater;
		if( playerController != null )
		{
			playerController.Moves.ChangeTo( "idle" );
			playerController.controllable = true;
		}

		PlayerInputButtons but = gameObject.GetComponentInChildren<PlayerInputButtons>();
		if( but != null )
			but.enabled = true;

		if( IngameHUD.instance != null )
			IngameHUD.instance.enabled = true;
	}

	/// <summary>
	/// Called by the unity library.
	/// </summary>
	/// <param name="collision">Collision object.</param>
	void OnCollisionEnter( Collision collision )
	{
		foreach( ContactPoint contact in collision.contacts )
		{
			Debug.DrawRay( contact.point, contact.normal, Color.white );
		}

		// Only objects whose CollisionBehaviour is a CrashCollide cause a crash.
		if( collision.gameObject.GetComponent<CollisionBehaviour>() as CrashCollide != null )
		{
			Singleton<Platform>.Instance.Log( "Crash" );
			GetComponent<ASkater>().Crash();
		}
	}

	/// <summary>
	/// Called by the unity library.
	/// </summary>
	/// <param name="trigger">Trigger.</param>
	public void OnTriggerEnter( Collider trigger )
	{
		ASkater skater = GetComponent<ASkater>();

		TriggerBehaviour scr = trigger.GetComponent<TriggerBehaviour>();
		if( scr is SpawnTrigger )
		{
			// The notification, sound and the parent's animation run only when that animation is
			// not already playing. The respawn point and saved score still update on every entry.
			if( !trigger.transform.parent.GetComponentInChildren<Animation>().isPlaying )
			{
				NotifyUserBehaviour.Notify( Localize_.Localize( "Sicherungspunkt" ) );
				MusicPlayerBehaviour.instance.fireAndForget( MusicPlayerBehaviour.eSFXId.ITEM_SPAWN_POINT );

				trigger.transform.parent.GetComponentInChildren<Animation>().Play();
			}

			OnRespawnPointTriggered( scr.gameObject.transform.position );
		}
		else
		if( scr is FallTrigger )
		{
		}
		else
		if( scr is CrashTrigger )
		{
			GetComponent<ASkater>().Crash();
		}
		else
		if( scr is ItemTrigger )
		{
			ItemBehaviour ib = trigger.transform.parent.gameObject.GetComponent<ItemBehaviour>();
			if( ib != null )
				ib.OnTriggerEnter();
			else
			{
				Singleton<Platform>.Instance.LogWarning( "item trigger found, but no itembehaviour attached to it!" + trigger.ToString() );
			}
		}

		
		// This check runs after the trigger chain, on its own. Outside the scene named "Editor",
		// survival mode ignores the end. Otherwise the level ends and the trigger is disabled
		// until Restart re-enables it. In the Editor scene the player goes back to the leftmost
		// spawn.
		System.Type t = scr != null ? scr.GetType() : null;
		if( t == typeof( LevelEndTrigger ) )
		{
			if( Application.loadedLevelName != "Editor" )
			{
				if( skater != null )
				{
					// Survival Time
					if( level.IsInSurvivalMode() )
						return;

					OnLevelEndTriggered();

					NotifyUserBehaviour.Notify( Localize_.Localize( "Meow Myself and I" ) );
					scr.enabled = false;
				}
			}
			else
			{
				// respawn here
				FindLeftmostRespawnPoint();
				Respawn();
			}
		}
		
	}

	public void OnTriggerExit( Collider trigger )
	{
		Shuffle_.Assert( trigger != null, "unknown trigger pointer - null pointer" );
		TriggerBehaviour scr = trigger.GetComponent<TriggerBehaviour>();
		if( scr == null )
		{
			return;
		}
	}

	/// <summary>
	/// Resetting last_score_x lets scores spawn again from any position. Otherwise a ray is cast
	/// straight down from the respawn point and the player is placed 2 units above the hit, so a
	/// hit at y 1 puts the player at y 3. With no hit, the stored point is used as is.
	/// </summary>
	public void Respawn()
	{
		last_score_x = -10000f;

		++respawn_counter;
		if( level.IsInSurvivalMode() && respawn_counter > 2 )
		{
			OnLevelEndTriggered();

            LevelResultMenu menu = LevelResultMenu.instance;
            menu.Show();
		}
		else
		{
			RaycastHit info;
			if( Physics.Raycast( lastRespawnPoint,
				new Vector3( 0, -1, 0 ), out info ) )
			{
				transform.position = info.point + new Vector3( 0f, 2, 0 );
			}
			else
				transform.position = lastRespawnPoint;

			GetComponent<ASkater>().Moves.ChangeTo( "air" );
			GetComponent<ASkater>().Reset();
			NotifyUserBehaviour.Notify(Localize_.Localize("GO!"));

			// Only items flagged to respawn and currently inactive come back; Restart passes true
			// for the same set.
			foreach( ItemBehaviour iB in level.items )
			{
				if( iB.RespawnItemOnPlayerRespawn() && !iB.gameObject.active )
				{
					iB.Respawn( false );
				}
			}

			if( attachedScore != null )
				Destroy( attachedScore );

			if( collector != null )
				collector.RemoveItems( true );

			WeatherEffectInstancer instancer = UnityHelpers.FindObjectOfType<WeatherEffectInstancer>();
			if( instancer )
				instancer.StopAllEffects();

			skater.controllable = true;
			EnableInput();

			ScoreCounter counter = ScoreCounter.instance;
			if( counter )
				counter.Score = lastPoints;
		}
	}

	private GameObject simple_score_prefab;
	private GameObject attached_score_prefab;

	/// <summary>
	/// The args are cast to read the next state. Grinding or jumping starts or extends the attached
	/// combo score. A crash detaches it with false and a landing with true, and both drop the
	/// reference so the next grind or jump spawns a new score.
	/// </summary>
	private void OnStateChange( System.Object sender, EventArgs e )
	{
		AMove newState = (e as FSMStateChangeEventArgs<IFSMState<ASkater>>).next as AMove;
		if( newState is GrindMove )
		{
			// Ingame [s3-s5] : Grinding
			SpawnAttachedScoreCounter();
		}
		else
			if( newState is JumpMove )
		{
			SpawnAttachedScoreCounter();
		}
		else
			if( newState is CrashMove )
		{
			if( attachedScore != null )
			{
				PlayerAttachedScore scorescript = attachedScore.GetComponent<PlayerAttachedScore>();
				scorescript.DetachScore( false );
				attachedScore = null;
			}
		}
		else
			if( newState is LandMove )
		{
			if( attachedScore != null )
			{
				PlayerAttachedScore scorescript = attachedScore.GetComponent<PlayerAttachedScore>();
				scorescript.DetachScore( true );
				attachedScore = null;
			}
		}
	}
	
	
	/// <summary>
	/// Outside survival mode, an x position left of the first slice's left anchor or right of the
	/// last slice's right anchor triggers a respawn. level.slices must not be empty.
	/// </summary>
	public void Update()
	{
		if( !level.IsInSurvivalMode() )
		{
			SliceBehaviour firstSlice = level.slices[0];
			SliceBehaviour lastSlice = level.slices[level.slices.Count - 1];		

			if( transform.position.x < firstSlice.Anchor_l.transform.position.x ||
			    transform.position.x > lastSlice.Anchor_r.transform.position.x )
			{
				Respawn();
			}
		}
	}

	private void LateUpdate()
	{
	}

	private void OnRespawnPointTriggered( Vector3 triggerPosition )
	{
		lastRespawnPoint = triggerPosition;
		lastPoints = score.Score;
	}

	/// <summary>
	/// Settles any running combo as landed. Outside survival mode it picks a random win move;
	/// integer Random.Range excludes max, so the index lies in 0 to count-1. Velocity and rotation
	/// are then zeroed, the timer stops and items are removed with false.
	/// </summary>
	private void OnLevelEndTriggered()
	{
		DisableInput();

		if( attachedScore != null )
		{
			PlayerAttachedScore scorescript = attachedScore.GetComponent<PlayerAttachedScore>();
			scorescript.DetachScore( true );
			attachedScore = null;
		}

		TimerBehaviour timer = TimerBehaviour.instance;
		RigidSkater skater = gameObject.GetComponent<RigidSkater>();

		if( !level.IsInSurvivalMode() )
		{
			int max = skater.Moves.winMoves.list.Count;
			int index = UnityEngine.Random.Range( 0, max );

			AMove select = skater.Moves.winMoves.list[index];
			skater.Moves.ChangeTo( select );
		}

		skater.Velocity = new Vector3( 0, 0, 0 );
		skater.rigidbody.rotation = Quaternion.Euler( 0, 0, 0 );

		if( timer != null )
			timer.StopTimer();

		if( collector != null )
			collector.RemoveItems( false );
	}

	/// <summary>
	/// Scores only at or right of the x of the last score, so with the last score at 20 and the
	/// player at 18 it returns at once. With do_not_spawn_scores set, the value goes straight to
	/// the counter. Otherwise a floating score object 1.5 units above the player carries the value,
	/// and any exception while creating it is logged, not thrown.
	/// </summary>
	public void SpawnSimpleScoreCounter( int scoreValue )
	{
		if( last_score_x > transform.position.x )
			return;

		last_score_x = transform.position.x;

		if( Singleton<GlobalSettings>.Instance.do_not_spawn_scores )
		{
			score.AddScoreAndMultiply( scoreValue );
			return;
		}

		try
		{
			GameObject obj = Instantiate( simple_score_prefab ) as GameObject;
			obj.name = "SimpleScore";
			SimpleScore scoreItem = obj.GetComponent<SimpleScore>();
			if( scoreItem != null )
			{
				scoreItem.SetPosition( gameObject.transform.position, new Vector3( 0, 1.5f, 0 ) );
				scoreItem.SetScore( scoreValue, false );
			}
		}
		catch( Exception e )
		{
			Singleton<Platform>.Instance.LogWarning( e.Message );
		}
	}

	/// <summary>
	/// Uses the same x gate as SpawnSimpleScoreCounter, and without spawned scores it adds a fixed
	/// 10. Otherwise the first call creates an attached score of 10, and later calls raise its
	/// combo counter until the score is detached.
	/// </summary>
	public void SpawnAttachedScoreCounter()
	{
		if( last_score_x > transform.position.x )
			return;

		last_score_x = transform.position.x;

		if( Singleton<GlobalSettings>.Instance.do_not_spawn_scores )
		{
			score.AddScoreAndMultiply( 10 );
			return;
		}
		
		if( attachedScore == null )
		{
			attachedScore = Instantiate( attached_score_prefab ) as GameObject;
			attachedScore.name = "AttachedScore";
			SimpleScore item = attachedScore.GetComponent<SimpleScore>();
			if( item != null )
			{
				item.SetPosition( gameObject.transform.position, new Vector3( 0, 1.5f, 0 ) );
				item.SetScore( 10, true );
			}
		}
		else
		{
			PlayerAttachedScore attachscript = attachedScore.GetComponent<PlayerAttachedScore>();
			attachscript.IncreaseComboCounter();
		}
	}

	/// <summary>
	/// Restart this instance.
	/// </summary>
	public void Restart()
	{
		last_score_x = -10000f;

		respawn_counter = 2;

		// this resets all collected items / sets their flag to 'uncollected'	
		Singleton<Platform>.Instance.Log( "Restarting" );

		FindLeftmostRespawnPoint();

		// necessary, since player could be controlled over ai
		EnableInput();

		transform.position = lastRespawnPoint;
		rigidbody.velocity = Vector3.zero;

		foreach( ItemBehaviour iB in level.items )
		{
			if( iB.RespawnItemOnPlayerRespawn() && !iB.gameObject.active )
			{
				iB.Respawn( true );
			}
		}

		WeatherEffectInstancer instancer = UnityHelpers.FindObjectOfType<WeatherEffectInstancer>();
		if( instancer )
			instancer.StopAllEffects();

		if( attachedScore )
			Destroy( attachedScore );

		if( collector != null )
			collector.RemoveItems( true );

		TimerBehaviour timer = TimerBehaviour.instance;
		if( timer != null )
			timer.Reset();

		this.score = ScoreCounter.instance;
		if( score != null )
			score.Start();

		// restart all level endings
		foreach( LevelEndTrigger obj in FindObjectsOfType( typeof( LevelEndTrigger ) ) )
		{
			obj.enabled = true;
		}
	}
}
