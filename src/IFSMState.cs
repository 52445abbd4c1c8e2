/// <summary>
/// A state of a finite state machine over an entity.
/// </summary>
public interface IFSMState<T>
{
	void Init(T entity);
	void Enter(T entity);
	void Update(T entity);
	void FixedUpdate(T entity);
	void Exit(T entity);
}
