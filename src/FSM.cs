using System;
using System.Collections.Generic;

#region FSM State

/// <summary>
/// A wrapper that contains the FSM states that will change.
/// <para>Generics: The new and the old states</para>
/// </summary>
public class FSMStateChangeEventArgs<StateType> : EventArgs
{
							/// <summary>The current state that will be exited.</summary>
							public StateType current;
							/// <summary>The state that will be entered.</summary>
							public StateType next;
							
							/// <summary>The main constructor.</summary>
							public FSMStateChangeEventArgs(StateType c, StateType n) { current = c; next = n; }
}

#endregion


#region Abstract FSM

/// <summary>
/// An abstract FSM that can be connected to any object.
/// <para>Generics: The type of the object to hold, and the type of the FSM states to use.</para>
/// </summary>
public abstract class AFSM<EntityType, StateType>
	where StateType : IFSMState<EntityType>
{
							/// <summary>A protected reference to the FSM holder.</summary>
        					protected EntityType entity;
							/// <summary>The previous FSM state.</summary>
        					protected IFSMState<EntityType> previous;
							/// <summary>The current FSM state.</summary>
        					protected IFSMState<EntityType> current;

							/// <summary>The "changing state" event.</summary>
							public event EventHandler StateChange;
							
							/// <summary>Notifies the listeners with a specific eventhandler instance.</summary>         
							protected void NotifyListeners(FSMStateChangeEventArgs<IFSMState<EntityType>> e) {
        						// Sends before the transition, so handlers see the old current
        						// state.
        						if (StateChange != null) StateChange(this, e);
							}

							/// <summary>A public getter to the previous FSM state.</summary>
        					public IFSMState<EntityType> Previous { get { return previous; } }
							/// <summary>A public getter to the current FSM state.</summary>
							public IFSMState<EntityType> Current { get { return current; } }

							
							/// <summary>Will initialize the FSM with an initial state and an object to be holded.</summary>
        					public virtual void Init(EntityType entity, IFSMState<EntityType> initial) {
            					this.entity = entity;
            					previous = null;
            					current = null;
            					// Initial entry sends no notification; previous stays null.
            					ChangeTo(initial, false);
        					}
							
							/// <summary>Will change the state and send notifications to all event handlers.</summary>
        					public virtual void ChangeTo(IFSMState<EntityType> next)
							{ ChangeTo(next, true); }
							
							/// <summary>If wanted, the change state event may not be called.</summary>
							public virtual void ChangeTo(IFSMState<EntityType> next, bool notify) {
						
            					// Re-entering the same state is a no-op with no Exit or Enter.
            					if (current == next) return;

            					if (notify) NotifyListeners(new FSMStateChangeEventArgs<IFSMState<EntityType>>(current, next));

            					previous = current;
            					// Exit runs before current is replaced and Enter after, so the
            					// order is old Exit then new Enter.
            					if (current != null) current.Exit(entity);
            					current = next;
            					if (current != null) current.Enter(entity);
        					}
}

/// <summary>
/// A little bit more complex FSM that asks the current state whether it permits
/// a transition before changing to the state asked for.
/// <para>Generics: Same as the AFSM.</para>
/// </summary>
public abstract class AMFSM<EntityType, StateType> : AFSM<EntityType, StateType>
	where StateType : IMFSMState<EntityType>
{
							/// <summary>A list of all possible states in the Finite State Machine.</summary>
        					protected Dictionary<string, List<StateType>> states = new Dictionary<string, List<StateType>>();

							/// <summary>An abstract function that picks a state the automaton wants to change to.</summary>
        					public abstract StateType PickState(string stateID);
		
							/// <summary>Adds a state and initializes it with the wanted entity.</summary>
        					public void AddState(StateType s) {
            					if (!states.ContainsKey(s.StateID)) states.Add(s.StateID, new List<StateType>());
            					// States share a list per ID; lookup is left to PickState.
            					states[s.StateID].Add(s);
            					// Uses the entity at the time of adding, so states should be added
            					// after Init.
            					s.Init(entity);
        					}

							/// <summary>Adds each state of the list.</summary>
							public void AddStates<T>(List<T> list) where T : StateType {
								foreach (T s in list) AddState(s);
							}

							/// <summary>A better interface to '<i>ChangeTo()</i>'.<para>Asks if the current state allows a transition, and then gives the state asked for.</para>
							/// </summary>
        					public void ChangeTo(string nextState) {
            					StateType ns = PickState(nextState);
            					// With no current state there is nothing to ask, so the change is
            					// unconditional.
            					if (Current == null) base.ChangeTo(ns);
            					else
            					{
                					IMFSMState<EntityType> cs = (Current as IMFSMState<EntityType>);
                					// entity is passed by ref, so the state may replace it.
                					if (cs.PermitsTransitionTo(ref entity, ns)) base.ChangeTo(ns);
            					}
        					}							
}

#endregion
