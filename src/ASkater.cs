/*
 * Drives a skateboarder from player input and physics through a string-keyed move state machine,
 * with subclasses supplying ground distance, velocity, grinding and the acceleration and jump
 * physics. Awake registers the static instance and runs a one-time Init. Until Init finishes,
 * Update and FixedUpdate do nothing. Each frame, Update reads input, requests move changes and
 * blends lean poses. Each physics step, FixedUpdate tracks motion, drops to idle after half a
 * second below the speed threshold, and switches to grind when airborne over something grindable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class ASkater : MonoBehaviour
{
  public GameObject skaterModel;
  public GameObject frontWheels;
  public GameObject backWheels;
  
  public AnimationClip leanForwardClip;
  public AnimationClip leanBackwardClip;
  
  public bool controllable = true;
  
  public int level = 1;
  
  public float maxSpeed = 8.0f;
  public float accelerationPower = 20.0f;
  public float boardFriction = 10.0f;
  public float dexterity = 3.0f;
	public float minJumpPower = 1.0f;
	public float maxJumpPower = 8.0f;

  public string accelerateButton = "Accelerate";
  public string jumpButton = "Jump";
  
  public SkaterFSM Moves;

  public static ASkater instance = null;
  
  float speed = 0.0f;
  public float Speed { get { return speed;  } set { speed = value; } }

  protected float last_time_on_ground = 0.0f;
  /// <summary>
  /// Abs makes this true within 0.51 s on either side of the stored time.
  /// </summary>
  public bool WasRecentlyOnGround { get { return Mathf.Abs(Time.realtimeSinceStartup - last_time_on_ground) < 0.51; } }

  public abstract float DistanceToGround { get; }

	protected bool isOnGround = false;
	public bool IsOnGround { get { return isOnGround; } }

  protected bool isMoving = false;
  /// <summary>
  /// Writes are ignored while airborne, so the flag keeps its last grounded value.
  /// </summary>
  public bool IsMoving { get { return isMoving; } set { if (IsOnGround) { isMoving = value; } } }

  protected bool isCrashed = false;
  public bool IsCrashed { get { return isCrashed; } }

  protected bool accelerates = false;
  public bool Accelerates { get { return accelerates; } }

  protected bool jumps = false;
  public bool Jumps { get { return jumps; } }

  public List<GameObject> effectParts = new List<GameObject> ();
  bool effectsEnabled = true;
  /// <summary>
  /// Toggles every object in effectParts, but only when the value actually changes.
  /// </summary>
  public bool EffectsEnabled 
  {
	  get { return effectsEnabled; }
	  set
	  {
		  if(value == effectsEnabled)
			  return;

		  foreach(GameObject g in effectParts)
			  g.SetActive(value);

		  effectsEnabled = value;
	  }
  }
  

  public abstract Vector3 Velocity { get; set; }

  public abstract bool WillGrind { get; }


  private bool initialized = false;
  
  private AnimationState leanForwardState;
  private AnimationState leanBackwardState;

  private float lastTimeMoved = 0;
  private float last_time_jump_pressed = 0;

  protected int flip_flop = 0;

  protected abstract void InAirBalancing();
  public abstract void Accelerate(AccelerationMove move);
  public abstract void Jump(JumpMove move);

  void DoLeaning()
  {
	  leanForwardState.enabled = true;
	  leanBackwardState.enabled = true;

	  // Wraps the z angle into -180..180 and scales it so 60 degrees gives full lean. At z = 30
	  // the weight is 3*30/180 = 0.5 forward. At z = 350 it is -10 → -0.167, which leans backward.
	  float leanWeight = 3.0f * (((transform.rotation.eulerAngles.z + 180) % 360) - 180) / 180.0f;
	  UnityHelpers.updateStats(leanWeight.ToString(), "Lean");

	  // The wrap mode is ClampForever, so normalizedTime holds a fixed pose; each clip gets only
	  // one sign of the weight.
	  leanForwardState.normalizedTime = Mathf.Clamp(leanWeight, 0.0f, 1.0f);
	  leanBackwardState.normalizedTime = Mathf.Clamp(-leanWeight, 0.0f, 1.0f);
  }

  void StopLeaning()
  {
		// The states are null until Setup runs, and Crash or Fall may be called before that.
		if (leanForwardState == null || leanBackwardState == null)
			return;

		leanForwardState.enabled = false;
		leanBackwardState.enabled = false;
  }

  void InitLean(ref AnimationState lean)
  {
	  lean.wrapMode = WrapMode.ClampForever;
	  lean.blendMode = AnimationBlendMode.Additive;
	  // These states play additively on layer 10 at full weight, over whatever base animation is
	  // running.
	  lean.layer = 10;
	  lean.weight = 1.0f;
	  lean.enabled = true;
  }

	void OnStateChange(System.Object sender, System.EventArgs e)
	{
		if (!initialized)
		  return;

		// Rolls for the effects each time a move is entered, with probability equal to that move's
		// chance; other moves turn effects off.
		var state = (e as FSMStateChangeEventArgs<IFSMState<ASkater>>).next as AMove;

		if (state is AEffectMove)
			EffectsEnabled = UnityEngine.Random.value < (state as AEffectMove).chance;
	    else
			EffectsEnabled = false;


		SendMessage("OnMoveChange", state, SendMessageOptions.DontRequireReceiver);
	}
	

	public virtual void Crash()
	{
		Moves.ChangeTo("crash");

		isCrashed = true;
		
		StopLeaning();
	}
	
	public virtual void Fall()
	{
		Moves.ChangeTo("fall");

		isCrashed = true;

		StopLeaning();
	}
	
	public virtual void Reset()
	{
		isCrashed = false;
		transform.rotation = Quaternion.identity;

		Moves.ChangeTo("air");
	}
  

  protected virtual void Setup()
  {
    Singleton<Platform>.Instance.Log("111");
    Moves.Init(this);
    Singleton<Platform>.Instance.Log("112");
    
    leanForwardState = skaterModel.animation[leanForwardClip.name];
    Singleton<Platform>.Instance.Log("113");
    leanBackwardState = skaterModel.animation[leanBackwardClip.name];
    Singleton<Platform>.Instance.Log("114");
    InitLean(ref leanForwardState);
    Singleton<Platform>.Instance.Log("115");
    InitLean(ref leanBackwardState);
    Singleton<Platform>.Instance.Log("116");
    
    Singleton<Platform>.Instance.Log("117");
    Moves.StateChange += OnStateChange;
    


    Singleton<Platform>.Instance.Log("118");


    Singleton<Platform>.Instance.Log("ASkater::Setup()");
  }
  
  /// <summary>
  /// Repeated calls do nothing. The flag is set only after Setup returns, so Setup's own state
  /// changes are ignored.
  /// </summary>
  public void Init()
  {
    if (initialized)
      return;
      
    Setup();
    
    initialized = true;

    Singleton<Platform>.Instance.Log("ASkater::Init()");
  }


  public virtual void Awake()
  {
    // The last skater to wake becomes the instance. OnDestroy clears it only if it still points
    // here.
    instance = this;

    Init();
  }

  void OnDestroy()
  {
    if (instance == this)
      instance = null;
  }

  public virtual void Update()
  {
    if (!initialized)
      return;

    jumps = Singleton<InputManager>.Instance.GetButtonDown(jumpButton);

    if (jumps)
      last_time_jump_pressed = Time.realtimeSinceStartup;

    // Buffers a jump: the jump move is requested on every frame for 0.51 s after the press, not
    // only on the press frame.
    bool pressedJumpButtonNowOrJustABitSooner = Mathf.Abs(Time.realtimeSinceStartup - last_time_jump_pressed) < 0.51;

    if (controllable)
    {
      if (accelerates = Singleton<InputManager>.Instance.GetButton(accelerateButton))
      {
        AccelerationMove.forceAnimation = true;
        Moves.ChangeTo("acceleration");
      }

      if (pressedJumpButtonNowOrJustABitSooner)
      {
        Moves.ChangeTo("jump");
      }

      if (Moves.Current != null)
      {
        Moves.Current.Update(this);
      }
    }

		// Win moves update even when the skater is not controllable.
		if (Moves.Current != null && Moves.Current is WinMove)
		{
			Moves.Current.Update (this);
		}
    
	if (IsOnGround && Moves.Current != null && Moves.Current is RollingMove)
	{
		DoLeaning();
	}
	else
	{
		StopLeaning();
	}
  }
  
  public virtual void FixedUpdate()
  {
    if (!initialized)
      return;

    // sqrMagnitude > 1 means more than 1 unit per second; Speed keeps only the signed x component.
    if (!(Moves.Current is CrashMove) && Velocity.sqrMagnitude > 1.0f)
  	{
  		IsMoving = true;
  		lastTimeMoved = Time.time;
  		Speed = Velocity.x;
  	}	
  	else if (IsMoving && Time.time - lastTimeMoved > .5f)
  	{
  		IsMoving = false;
  		Velocity = new Vector3(0, Velocity.y, Velocity.z);
  		Speed = 0.0f;
  		
  		Moves.ChangeTo("idle");
  	}

    if (controllable && Moves.Current != null)
    {
      Moves.Current.FixedUpdate(this);
    }
    
    // Grinding is entered only from the air, and never out of a crash.
    if (!IsOnGround && WillGrind && !(Moves.Current is CrashMove))
    {
  	  Moves.ChangeTo("grind");
    }

            flip_flop++;
  }
}
