/// <summary>
/// A state with an identifier that can veto transitions to a target state.
/// </summary>
public interface IMFSMState<T> : IFSMState<T>
{
    string StateID { get; }    
    bool PermitsTransitionTo(ref T entity, IMFSMState<T> target);
}
