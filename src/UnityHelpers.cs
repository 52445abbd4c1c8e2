/*
 * Independent static extension helpers for Unity objects, vectors and strings: hierarchy-wide
 * layer, animation and child operations, vector projections, and XML escaping and character
 * filtering.
 */
using UnityEngine;
using System.Xml;

public static class UnityHelpers
{
    /// <summary>
    /// Sets this object's layer, then recurses into each direct child, so the whole subtree ends up
    /// on the layer.
    /// </summary>
    public static void SetLayerRecursive(this GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            SetLayerRecursive(child.gameObject, layer);
        }
    }

    public static Vector2 xy(this Vector3 v)
    {
        return new Vector2(v.x, v.y);
    }

    public static Vector3 z_zero(this Vector3 v)
    {
        return new Vector3(v.x, v.y, 0);
    }

   public static bool IsZero(this Vector3 v)
	{
		return v.x==0&&v.y==0&&v.z==0;
	}

    static public T FindObjectOfType<T>() where T : class
    {
        return UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
    }

    public static void PlayAnimationRecursive(this GameObject go, string anim_name)
    {
        // GetComponentsInChildren also returns components on go itself, so its own visualisation
        // plays too.
        VisualisationBehaviour[] visus = go.GetComponentsInChildren<VisualisationBehaviour>();
        foreach (VisualisationBehaviour visu in visus)
        {
            visu.animation.Play(anim_name);
        }
    }

    public static void DestroyAllChildren(this GameObject group_go)
    {
        // Destroy takes effect at the end of the frame, so the child count and indices stay stable
        // during this loop.
        for (int i = 0; i < group_go.transform.GetChildCount(); i++)
        {
            GameObject child = group_go.transform.GetChild(i).gameObject;
            GameObject.Destroy(child);
        }
    }

    public static string GetComponentInfo(this GameObject go)
    {
        string str_components = string.Empty;

        var components = go.GetComponents<Component>();
        foreach (var component in components)
            str_components += component.GetType().FullName + ", ";

        return str_components;
    }

    public static string XmlEscape(this string unescaped)
    {
        XmlDocument doc = new XmlDocument();
        // Setting InnerText and reading InnerXml lets the XML library escape characters such as <
        // and &.
        XmlNode node = doc.CreateElement("root");
        node.InnerText = unescaped;
        return node.InnerXml;
    }

    public static string XmlUnescape(this string escaped)
    {
        XmlDocument doc = new XmlDocument();
        XmlNode node = doc.CreateElement("root");
        // The input is parsed as XML markup, so markup that is not well-formed makes this
        // assignment throw.
        node.InnerXml = escaped;
        return node.InnerText;
    }

    /// <summary>
    /// Only ASCII letters, digits and space pass Cleaned; for example "a-b c!" becomes "ab c".
    /// </summary>
    private static string valid_chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789 ";
    public static string Cleaned(this string s)
    {
        string new_str = string.Empty;
        foreach (char ch in s)
        if (valid_chars.Contains(string.Empty+ch))
            new_str += ch;
        return new_str;
    }

    public static void updateStats(this string s, string s2)
    {
    }

    public static void updateStats(this string s, string s2, string s3)
    {
    }
}
