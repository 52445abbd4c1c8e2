// Stand-in for the iTween plug-in: only the calls the game makes. A tween is a component on its
// object that moves a value from where it starts to its target over "time" seconds (default 1)
// after "delay" seconds, in scaled time, and ends on the target.
using System.Collections;
using UnityEngine;

/// <summary>
/// Every tween here moves linearly and ignores easetype, looptype, oncomplete and any other
/// argument Launch does not read, unlike iTween, whose default ease is easeOutExpo and which calls
/// oncomplete when a tween ends.
/// </summary>
public class iTween : MonoBehaviour
{
	enum Kind { Value, Move, Scale }

	Kind kind;
	bool islocal, begun;
	float time = 1, delay, elapsed, from_value, to_value;
	Vector3 from, to;
	string onupdate;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.Value, args); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	static float Number(object o) { return System.Convert.ToSingle(o); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind) Destroy(old);
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		if (args.Contains("time")) t.time = Number(args["time"]);
		if (args.Contains("delay")) t.delay = Number(args["delay"]);
		if (args.Contains("islocal")) t.islocal = (bool)args["islocal"];
		if (args.Contains("from")) t.from_value = Number(args["from"]);
		if (args.Contains("to")) t.to_value = Number(args["to"]);
		if (args.Contains("position")) t.to = (Vector3)args["position"];
		if (args.Contains("scale")) t.to = (Vector3)args["scale"];
		t.onupdate = args["onupdate"] as string;
	}

	Vector3 Current
	{
		get { return kind == Kind.Scale ? transform.localScale : islocal ? transform.localPosition : transform.position; }
		set
		{
			if (kind == Kind.Scale) transform.localScale = value;
			else if (islocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!begun) { begun = true; if (kind != Kind.Value) from = Current; }
		float t = time <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / time);
		if (kind == Kind.Value)
		{
			if (onupdate != null) SendMessage(onupdate, Mathf.Lerp(from_value, to_value, t), SendMessageOptions.DontRequireReceiver);
		}
		else Current = Vector3.Lerp(from, to, t);
		if (t >= 1) Destroy(this);
	}
}
