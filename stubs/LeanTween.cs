// Small working replacement for the LeanTween tween library: a kept runner object moves each tween on by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only three of LeanTween's ease types exist in this stub; the library has many more, such as
/// easeOutQuad.
/// </summary>
public enum LeanTweenType
{
	linear,
	easeInOutSine,
	easeInBack
}

/// <summary>
/// LTDescr here offers only setEase and setDelay; the library's also has setters such as
/// setOnComplete.
/// </summary>
public class LTDescr
{
	internal GameObject target;
	internal Func<Vector3> from;
	internal Action<Vector3> apply;
	internal Vector3 to;
	internal float time;
	Vector3 start;
	float delay, passed;
	bool started;
	LeanTweenType ease;

	public LTDescr setEase (LeanTweenType ease)
	{
		this.ease = ease;
		return this;
	}

	public LTDescr setDelay (float delay)
	{
		this.delay = delay;
		return this;
	}

	internal bool advance (float deltaTime)
	{
		passed += deltaTime;
		if (passed < delay)
			return false;
		if (!started) {
			start = from ();
			started = true;
		}
		float t = time > 0 ? (passed - delay) / time : 1;
		apply (t >= 1 ? to : start + (to - start) * eased (t));
		return t >= 1;
	}

	float eased (float t)
	{
		if (ease == LeanTweenType.easeInOutSine)
			return (1 - (float)Math.Cos (Math.PI * t)) / 2;
		if (ease == LeanTweenType.easeInBack)
			return t * t * (2.70158f * t - 1.70158f);
		return t;
	}
}

public class LeanTween : MonoBehaviour
{
	static List<LTDescr> tweens = new List<LTDescr> ();
	static GameObject runner;

	void Update ()
	{
		foreach (LTDescr tween in tweens.ToArray ())
			if (tween.advance (Time.deltaTime))
				tweens.Remove (tween);
	}

	static LTDescr add (GameObject target, Func<Vector3> from, Vector3 to, float time, Action<Vector3> apply)
	{
		if (runner == null) {
			runner = new GameObject ("LeanTween");
			runner.AddComponent<LeanTween> ();
			DontDestroyOnLoad (runner);
		}
		LTDescr tween = new LTDescr { target = target, from = from, to = to, time = time, apply = apply };
		tweens.Add (tween);
		return tween;
	}

	public static LTDescr moveLocal (GameObject target, Vector3 to, float time)
	{
		Transform t = target.transform;
		return add (target, () => t.localPosition, to, time, v => t.localPosition = v);
	}

	public static LTDescr moveLocalY (GameObject target, float to, float time)
	{
		Transform t = target.transform;
		return add (target, () => new Vector3 (t.localPosition.y, 0), new Vector3 (to, 0), time, v => t.localPosition = new Vector3 (t.localPosition.x, v.x, t.localPosition.z));
	}

	public static LTDescr scale (GameObject target, Vector3 to, float time)
	{
		Transform t = target.transform;
		return add (target, () => t.localScale, to, time, v => t.localScale = v);
	}

	public static LTDescr value (GameObject target, Action<float> callback, float from, float to, float time)
	{
		return add (target, () => new Vector3 (from, 0), new Vector3 (to, 0), time, v => callback (v.x));
	}

	public static void cancel (GameObject target)
	{
		tweens.RemoveAll (t => t.target == target);
	}
}
