/// <summary>
/// One lazily created instance per type; Singleton&lt;T&gt;.Instance and T.Instance are the same object.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = new T();
			return instance;
		}
	}
}
