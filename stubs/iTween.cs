// Stand-in for iTween, the tweening plug-in: a component that moves or scales its object linearly over
// "time" in the frame loop, then sends "oncomplete" to "oncompletetarget", else to the object itself.
// Keys read: position, x, y, scale, time, islocal, oncomplete, oncompletetarget; easing is ignored.
// A new tween of the same kind replaces the one running on that object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static readonly List<iTween> running = new List<iTween>();
	bool scale, local, done;
	Vector3 from, to;
	float time, elapsed;
	Hashtable args;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, false, args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, new Hashtable { { "position", position }, { "time", time } }); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, true, args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, new Hashtable { { "scale", scale }, { "time", time } }); }

	// Starts at the given scale and returns to the current one.
	public static void ScaleFrom(GameObject target, Vector3 scale, float time)
	{
		var current = target.transform.localScale;
		target.transform.localScale = scale;
		ScaleTo(target, current, time);
	}

	static void Launch(GameObject target, bool scale, Hashtable args)
	{
		running.RemoveAll(t => !t);
		foreach (var old in running.FindAll(t => t.gameObject == target && t.scale == scale))
		{
			old.done = true;
			running.Remove(old);
			Destroy(old);
		}
		var tween = target.AddComponent<iTween>();
		running.Add(tween);
		tween.scale = scale;
		tween.args = args;
		tween.local = scale || args.Contains("islocal") && (bool)args["islocal"];
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1;
		var t = target.transform;
		tween.from = scale ? t.localScale : tween.local ? t.localPosition : t.position;
		tween.to = args.Contains(scale ? "scale" : "position") ? (Vector3)args[scale ? "scale" : "position"] : tween.from;
		if (args.Contains("x")) tween.to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) tween.to.y = Convert.ToSingle(args["y"]);
	}

	public virtual void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		bool finished = elapsed >= time - 1e-4f;
		var v = Vector3.Lerp(from, to, finished ? 1 : elapsed / time);
		if (scale) transform.localScale = v;
		else if (local) transform.localPosition = v;
		else transform.position = v;
		if (!finished) return;
		done = true;
		running.Remove(this);
		Destroy(this);
		if (args.Contains("oncomplete")) ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)args["oncomplete"]);
	}
}
