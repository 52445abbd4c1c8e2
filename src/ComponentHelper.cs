using UnityEngine;

public static class ComponentHelper
{
	/// <summary>
	/// The component on the object or on its nearest ancestor that has one.
	/// </summary>
	public static T GetComponentUpHierarchy<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}
}
