// Stand-in for iTween (the tween plug-in): a small working replacement with the calls the scripts make.
// A tween is a component on its target that moves or scales it frame by frame, through each point, over its time.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum LoopType { none, loop }

	bool scale;
	Vector3[] points;
	float time, start;
	LoopType looptype;

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, false, new[] { target.transform.position, position }, time, LoopType.none);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, true, new[] { target.transform.localScale, scale }, time, LoopType.none);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		// Path points are joined by straight segments, unlike iTween, which curves through them.
		Vector3[] path = (Vector3[])args["path"];
		Vector3[] points = new Vector3[path.Length + 1];
		points[0] = target.transform.position;
		path.CopyTo(points, 1);
		Launch(target, false, points, (float)args["time"], Loop(args));
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, true, new[] { target.transform.localScale, (Vector3)args["scale"] }, (float)args["time"], Loop(args));
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Vector3 now = target.transform.localScale;
		target.transform.localScale = (Vector3)args["scale"];
		Launch(target, true, new[] { target.transform.localScale, now }, (float)args["time"], Loop(args));
	}

	static LoopType Loop(Hashtable args)
	{
		return args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
	}

	static void Launch(GameObject target, bool scale, Vector3[] points, float time, LoopType looptype)
	{
		foreach (Component c in target.components.ToArray())
			if (c is iTween && ((iTween)c).scale == scale) Destroy(c);
		iTween t = target.AddComponent<iTween>();
		t.scale = scale;
		t.points = points;
		t.time = time;
		t.start = Time.time;
		t.looptype = looptype;
	}

	void Update()
	{
		// Progress here is linear in time, whereas iTween by default eases with easeOutExpo, so
		// values between the ends differ.
		float k = System.Math.Min((Time.time - start) / time, 1) * (points.Length - 1);
		int i = System.Math.Min((int)k, points.Length - 2);
		Vector3 a = points[i], b = points[i + 1];
		float f = k - i;
		Vector3 v = new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
		if (scale) transform.localScale = v;
		else transform.position = v;
		if (Time.time - start < time) return;
		if (looptype == LoopType.loop) start = Time.time;
		else Destroy(this);
	}

	// A tween ends when its object is hidden.
	void OnDisable()
	{
		Destroy(this);
	}
}
