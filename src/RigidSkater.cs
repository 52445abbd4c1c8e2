/*
 * Runs a skater on a Rigidbody. Raycasts give ground distance, predict grinds and detect when the
 * body has passed through world geometry. Forces handle acceleration and jumps, and the rotation
 * is slerped toward the ground normal or toward level, keeping only the z angle. Collision and
 * trigger callbacks fill two sets, ordinary contacts and grind colliders, which set isOnGround and
 * switch moves to "land" or "air". Grind colliders are made solid when a grind is predicted and
 * turned back into triggers on exit, crash or reset. FixedUpdate runs these checks each physics
 * step and uses the wheel components that Setup fetches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
public class RigidSkater : ASkater
{
    /// <summary>
    /// The layer index is read once, when the class is first loaded; IsStuck turns it into the bit
    /// mask 1 &lt;&lt; world_layer so its ray only hits that layer.
    /// </summary>
    static int world_layer = LayerMask.NameToLayer("world");

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened skater.
    /// </summary>
    public static RigidSkater instance = null;

    public override float DistanceToGround
    {
        get
        {
            RaycastHit info = new RaycastHit();
            // The hit flag is ignored: when nothing is below, the default RaycastHit makes this
            // return 0.
            Physics.Raycast(transform.position + slightlyUp, slightlyDown, out info);
            return info.distance;
        }
    }

    public override Vector3 Velocity
    {
        get { return rigidbody.velocity; }
        set
        {
            rigidbody.velocity = value;
        }
    }

    public override bool WillGrind
    {
        get
        {
            // A rising or crashing skater never grinds, so the ray below always points level or
            // downward.
            if(Velocity.y > 0 || Moves.Current is CrashMove)
                return false;

            RaycastHit info = new RaycastHit();
            
            // Aims along the velocity, tilted one unit down and capped at 2.5 units; a velocity of
            // (4,0,0) casts along (4,-1,0).
            Physics.Raycast(rigidbody.transform.position + slightlyUp, Velocity + slightlyDown, out info, 2.5f);

            if (info.collider == null)
                return false;

            Debug.DrawLine(rigidbody.transform.position, info.point);

            var trigger = info.collider.GetComponent<TriggerBehaviour>();
            if(trigger != null && trigger is Grind)
            {
                UnityHelpers.updateStats(info.collider.name, "Will Grind on");
                // Makes the grind collider solid so a real collision follows. OnCollisionEnter
                // then records it, and OnCollisionExit, Crash or FixedUpdate turn it back into a
                // trigger.
                info.collider.isTrigger = false;
                return true;
            }

            UnityHelpers.updateStats(string.Empty, "Will Grind on");
            return false;
        }
    }

    /// <summary>
    /// Counts consecutive physics steps judged stuck; any clear step resets it to 0.
    /// </summary>
    int stuck_frames = 0;
    public bool IsStuck
    {
        get
        {
            float z_inc = 0.35f;
            Vector3 start = last_end;
            Vector3 end = rigidbody.position;
            // End is the body position raised 0.35 along its local up. The ray from the previous
            // clear end to this point shows whether the body crossed solid world geometry since
            // then.
            end += rigidbody.transform.localToWorldMatrix.MultiplyVector(new Vector3(0, z_inc, 0));

            Vector3 line = end - start;
            bool stuck = false;
            RaycastHit info = new RaycastHit();

            // Skips the first call, when last_end is still zero, and any jump of 5 units or more,
            // which is treated as a teleport.
            if (line.magnitude < 5 &&  last_end != Vector3.zero)
            {
                Ray ray = new Ray(start, line);
                if(Physics.Raycast(ray, out info, line.magnitude, 1 << world_layer))
                {
                    // Grind pieces and trigger colliders never count as being stuck.
                    if(!info.collider.gameObject.GetComponent<Grind>() && !info.collider.isTrigger)
                        stuck = true;
                }
            }

            if (stuck)
            {
                stuck_frames++;
                // Stuck steps 1 to 3 are tolerated; the body is only moved from the fourth
                // consecutive step on.
                if (stuck_frames < 4)
                    return false;

                Debug.DrawRay(start, line, Color.red);

                // Places the body on the hit point and suspends gravity. last_end is not advanced
                // while stuck, so each following check starts from the same point.
                rigidbody.position = info.point;
                rigidbody.useGravity = false;

                //calculate new velocity
                Vector3 parallel = Vector3.Cross(info.normal, new Vector3(0, 0, 1)).normalized;
                // Crossing the surface normal with +z gives a direction along the surface in the
                // x-y plane; a normal of (0,1,0) yields (1,0,0). The x speed is projected onto it,
                // and any upward y speed is kept.
                Vector3 new_vel = parallel * rigidbody.velocity.x;
                rigidbody.velocity = new Vector3(new_vel.x, rigidbody.velocity.y > 0 ? rigidbody.velocity.y :  new_vel.y, new_vel.z);
                Debug.DrawRay(rigidbody.position, rigidbody.velocity, Color.yellow);
                Singleton<Platform>.Instance.Log("Player stuck, setting to last known good position");

                // Reports true, which makes FixedUpdate crash, only after more than 10 stuck steps
                // during a jump or air move.
                if (stuck_frames > 10 && (Moves.Current is JumpMove || Moves.Current is AirMove))
                    return true;
                
                return false;
            }

            // Clear step: gravity comes back, the reference point moves forward and the counter
            // resets.
            rigidbody.useGravity = true;
            Debug.DrawRay(start, line, Color.blue);
            last_end = end;
            stuck_frames = 0;

            return false;
        }
    }

    Vector3 slightlyUp = new Vector3(0, 0.1f, 0);
    Vector3 slightlyDown = Vector3.down;

    Vector3 last_end = Vector3.zero;

    /// <summary>
    /// Non-grind contacts; when this set empties, OnCollisionExit clears isOnGround.
    /// </summary>
    HashSet<Collider> activeColliders = new HashSet<Collider>();
    /// <summary>
    /// Grind colliders currently touched; they are solid while in here and must be turned back into
    /// triggers when removed.
    /// </summary>
    HashSet<Collider> activeGrindTriggers = new HashSet<Collider>();

    public float grindTriggerDistance = 2.0f;

    /// <summary>
    /// Real time of the last accepted jump, used to ignore jumps that come too close together.
    /// </summary>
    float last_time;
    public Vector3 localCenterOfMass;

    RigidSkaterWheel frontW;
    RigidSkaterWheel backW;

    void RecalcCenterOfMass()
    {
        // The value assigned is localCenterOfMass after the transform's rotation and scale, taken
        // as an offset from the body position.
        rigidbody.centerOfMass = rigidbody.transform.TransformPoint(localCenterOfMass) - rigidbody.transform.position;
    }

    protected void SnapToGround()
    {
        var adjustment = Quaternion.identity;
        rigidbody.angularVelocity = Vector3.zero;
        RaycastHit hit = new RaycastHit();
        
        // With no ground below, the rotation stays as it is, though angular velocity has already
        // been zeroed.
        if (!Physics.Raycast(transform.position, Vector3.down, out hit))
            return;

        Vector3 currentForward;
        
        // When the z roll lies between 90 and 270 degrees, forward is reversed before building the
        // look rotation.
        if (rigidbody.transform.eulerAngles.z < 270 && rigidbody.transform.eulerAngles.z > 90)
        {
            currentForward = -1 * rigidbody.transform.forward;
        }
        else
        {
            currentForward = rigidbody.transform.forward;
        }
        
        Debug.DrawLine(hit.point, hit.point + hit.normal, Color.magenta);
        Debug.DrawLine(rigidbody.transform.position, rigidbody.transform.position + currentForward.normalized * 2, Color.blue);
        adjustment = Quaternion.LookRotation(currentForward.normalized, hit.normal);

        // Moves a fraction fixedDeltaTime*8 toward the target each step, e.g. 0.02*8 = 0.16. The
        // next line drops x and y so only the roll about z remains.
        rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, adjustment, Time.fixedDeltaTime * 8f);
        rigidbody.rotation = Quaternion.Euler(0, 0, rigidbody.rotation.eulerAngles.z);
    }

    protected override void InAirBalancing()
    {
        var adjustment = Quaternion.identity;
        
        // The board only aligns to the ground while falling; otherwise it slerps toward identity,
        // which means level.
        if(Velocity.y < 0)
        {
            RaycastHit hit = new RaycastHit();
            Physics.Raycast(transform.position, Vector3.down, out hit);

            Vector3 currentForward;
            
            if (rigidbody.transform.eulerAngles.z < 270 && rigidbody.transform.eulerAngles.z > 90)
            {
                currentForward = -1 * rigidbody.transform.forward;
            }
            else
            {
                currentForward = rigidbody.transform.forward;
            }
            
            Debug.DrawLine(hit.point, hit.point + hit.normal);
            Debug.DrawLine(rigidbody.transform.position, rigidbody.transform.position + currentForward.normalized);
            adjustment = Quaternion.LookRotation(currentForward.normalized, hit.normal);
        }

        // dexterity sets how fast the rotation turns toward the target.
        rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, adjustment, Time.fixedDeltaTime * dexterity);
        rigidbody.rotation = Quaternion.Euler(0, 0, rigidbody.rotation.eulerAngles.z);
    }

    public override void Accelerate(AccelerationMove move)
    {
        // Moving backward halves the x speed on each call before any push is added.
        if (rigidbody.velocity.x < 0)
            rigidbody.velocity = new Vector3(rigidbody.velocity.x * 0.5f, rigidbody.velocity.y, rigidbody.velocity.z);

        // Compares squared speeds, so the y component also counts toward the maxSpeed limit.
        if (rigidbody.velocity.sqrMagnitude >= maxSpeed * maxSpeed)
            return;

        // An instant velocity change along local x, e.g. accelerationPower 10 at deltaTime 0.02
        // adds 0.2 units per second.
        rigidbody.AddRelativeForce(accelerationPower * Time.deltaTime, 0, 0, ForceMode.VelocityChange);
    }

    public override void Jump(JumpMove move)
    {
        // The difference is negative elapsed time. Because last_time starts at 0, a jump in the
        // first half second after startup is also ignored.
        var delta_time = last_time - Time.realtimeSinceStartup;
        if (Mathf.Abs(delta_time) < .5)
        {
            Singleton<Platform>.Instance.Log("Double Jump detected - bailing out!");
            return;
        }


        last_time = Time.realtimeSinceStartup;
        Singleton<Platform>.Instance.Log(delta_time.ToString() + "  " + Time.deltaTime.ToString());

        // Cancels downward speed so falling does not eat into the jump impulse.
        if (rigidbody.velocity.y < 0)
            rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y * 0, rigidbody.velocity.z);

        // World-space velocity change: x gets move.addAcceleration and y gets maxJumpPower.
        rigidbody.AddForce(move.addAcceleration, maxJumpPower, 0, ForceMode.VelocityChange);
        rigidbody.angularVelocity = Vector3.zero;
    }

    public override void Crash()
    {
        base.Crash();

        // Turns grind colliders back into triggers so they can be detected again after the crash.
        if(activeGrindTriggers.Count != 0)
        {
            foreach (var collider in activeGrindTriggers)
            {
                collider.isTrigger = true;
            }

            activeGrindTriggers.Clear();
        }
    }

    public override void Reset()
    {
        rigidbody.rotation = Quaternion.identity;
        rigidbody.angularVelocity = Vector3.zero;
        rigidbody.velocity = Vector3.zero;
        activeColliders.Clear();
        activeGrindTriggers.Clear();
        // Local sets are emptied before the base reset runs.
        base.Reset();
    }


    public override void Awake()
    {
        instance = this;

        base.Awake();
    }

    void OnDestroy()
    {
        instance = null;
    }

    protected override void Setup()
    {
        // Both wheel objects must carry RigidSkaterWheel, because FixedUpdate sets their brake
        // torque.
        frontW = frontWheels.GetComponent<RigidSkaterWheel>();
        backW = backWheels.GetComponent<RigidSkaterWheel>();
        base.Setup();

        RecalcCenterOfMass();

        Singleton<Platform>.Instance.Log("RigidSkater::Setup()");
    }

    public void OnTriggerEnter(Collider other)
    {
        var trigger = other.GetComponent<TriggerBehaviour>();
        if (trigger == null)
            return;

        // There is no return here, so a collider that is both kinds also reaches the obstacle
        // check.
        if(trigger is FallTrigger)
            Fall();

        if(trigger is ObstacleTrigger)
        {
            // The SurfaceTrigger is looked up on the trigger's parent, not on the trigger itself.
            var surface = trigger.transform.parent.GetComponent<SurfaceTrigger>();
            if(surface != null)
            {
                surface.OnSkaterEnter(this);
            }
        }
    }

    public void OnTriggerStay(Collider other)
    {
        var trigger = other.GetComponent<TriggerBehaviour>();
        if (trigger == null)
            return;

        if(trigger is ObstacleTrigger)
        {
            var surface = trigger.transform.parent.GetComponent<SurfaceTrigger>();
            if(surface != null)
            {
                surface.OnSkaterStay(this);
            }
        }
    }

    public void OnCollisionEnter(Collision c)
    {
        if (Moves.Current is CrashMove)
            return;

        foreach (ContactPoint contact in c)
        {
            // Only non-wheel colliders that hit an ObstacleCollide cause a crash; the early return
            // skips all ground and grind bookkeeping for this collision.
            if (contact.thisCollider as WheelCollider == null && contact.otherCollider.GetComponent<ObstacleCollide>() != null)
            {
                Singleton<Platform>.Instance.Log(" >> Crashing, hit obstacle!");
                Crash();
                return;
            }
        }

        var trigger = c.collider.GetComponent<TriggerBehaviour>();
        if(trigger != null && trigger is Grind)
        {
            UnityHelpers.updateStats(c.collider.name, "Grinding On");
            activeGrindTriggers.Add(c.collider);
        }
        else
        {
            activeColliders.Add(c.collider);
            // The move changes to "land" only on the first contact after being off the ground.
            if (!IsOnGround)
            {
                isOnGround = true;
                Moves.ChangeTo("land");
            }
        }
    }

    public bool ReallyGrinding {
        get {
            return activeGrindTriggers.Count > 0;
        }
    }

    public void OnCollisionExit(Collision c)
    {
        var trigger = c.collider.GetComponent<TriggerBehaviour>();
        if(trigger != null && trigger is Grind)
        {
            UnityHelpers.updateStats(string.Empty, "Grinding On");
            activeGrindTriggers.Remove(c.collider);
            // Leaving a grind restores the trigger and switches to "air" unless a jump is under
            // way.
            c.collider.isTrigger = true;

            if (!(Moves.Current is JumpMove)) {
                Moves.ChangeTo("air");
            }

        }
        else
        {
            activeColliders.Remove(c.collider);
        }

        // Runs after either branch, so a grind exit with no ground contacts also clears
        // isOnGround.
        if(activeColliders.Count == 0)
        {
            isOnGround = false;
            if(!(Moves.Current is JumpMove || Moves.Current is GrindMove))
            {
                Moves.ChangeTo("air");

            }
        }
    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();

        frontW.wheelCollider.brakeTorque = boardFriction;
        backW.wheelCollider.brakeTorque = boardFriction;

        // The board snaps toward the ground only when exactly one wheel set reports ground
        // contact.
        if (flip_flop % 1 == 0)
            if(frontW.IsOnGround ^ backW.IsOnGround)
                SnapToGround();

        // Repeats Crash's cleanup for a crash move that was entered some other way.
        if(Moves.Current is CrashMove && activeGrindTriggers.Count > 0)
        {
            foreach (var collider in activeGrindTriggers)
            {
                collider.isTrigger = true;
            }

            activeGrindTriggers.Clear();
        }

        // Reading IsStuck moves the body, toggles gravity and changes the stuck counter, so it is
        // read once per step.
        if (IsStuck)
            Crash();

        if (!isOnGround)
        {
            var adjustment = Quaternion.identity;
            // Airborne, the board levels toward identity at the dexterity rate, keeping only the z
            // roll.
            rigidbody.rotation = Quaternion.Slerp(rigidbody.rotation, adjustment, Time.deltaTime * dexterity);
            rigidbody.rotation = Quaternion.Euler(0, 0, rigidbody.rotation.eulerAngles.z);
        }

        if(isOnGround)
        {
            last_time_on_ground = Time.realtimeSinceStartup;
        }

        string componentInfo = string.Empty;
        foreach(var collider in activeColliders)
        {
            // The null check skips destroyed colliders that are still in the set, since Unity
            // compares destroyed objects as equal to null.
            if(collider != null)
                componentInfo += collider.name + " : " + UnityHelpers.GetComponentInfo(collider.gameObject);
        }
    }
}
