/*
 * Base class for skater moves that serve as states in the skater's state machines. Each move
 * registers its animation clip under a combined key, and subclasses override only the lifecycle
 * hooks they need.
 */
using System;
using UnityEngine;

[System.Serializable]
public abstract class AMove
	: IFSMState<ASkater>, IMFSMState<ASkater>
{
	public string name = "Untitled Move";
	public int level = 1;
	public AnimationClip animationClip;
	public AudioClip audioClip;

	public bool loop_audio = false;

	protected float lastTimeExecuted;

	public abstract string StateID { get; }
	
	public string FullName
	{
		get 
		{
			// The key is the state ID, a dot, then the move name, so moves in different states may
			// share a name.
			return StateID + '.' + name;
		}
	}

	/// <summary>
	/// Adds the clip to the skater model's Animation under FullName, which is the key later plays
	/// must use.
	/// </summary>
	public virtual void Init(ASkater skater) 
	{
		skater.skaterModel.animation.AddClip(animationClip, FullName);
	}

	public virtual void Enter (ASkater skater) {}
	public virtual void Update(ASkater skater) {}
  	public virtual void FixedUpdate(ASkater skater) {}
   	public virtual void Exit(ASkater skater) {}

	/// <summary>
	/// By default a move refuses every transition; subclasses return true for the targets they
	/// allow.
	/// </summary>
	public virtual bool PermitsTransitionTo(ref ASkater skater, IMFSMState<ASkater> target)
	{
		return false;
	}
}
