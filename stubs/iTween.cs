// Stand-in for iTween: a small working replacement written from the game's calls, not the library.
using System;
using System.Collections;
using UnityEngine;

// One component per tween, added to the target object; it removes itself when the tween ends.
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutBack, easeInBack, easeOutElastic, easeInOutBack, easeInOutSine }

	public enum LoopType { none, pingPong }

	enum Kind { Move, Scale, Rotate }

	Kind kind;
	Hashtable args;
	bool isLocal;
	bool ignoreTimeScale;
	float duration = 1f;
	float delay;
	EaseType easeType = EaseType.linear;
	LoopType loopType = LoopType.none;
	string onComplete;

	bool begun;
	bool stopped;
	float waited;
	float elapsed;
	Vector3 from;
	Vector3 path;   // end point the tween moves along (rotations: the short way round)
	Vector3 to;     // exact value set when the tween ends

	// Pairs keys and values: Hash("time", 1f, "islocal", true).
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		// Keys are read case-insensitively, so they are stored in lower case.
		Hashtable lower = new Hashtable();
		foreach (DictionaryEntry entry in args)
			lower[entry.Key.ToString().ToLowerInvariant()] = entry.Value;

		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = lower;
		tween.isLocal = lower.Contains("islocal") && Convert.ToBoolean(lower["islocal"]);
		tween.ignoreTimeScale = lower.Contains("ignoretimescale") && Convert.ToBoolean(lower["ignoretimescale"]);
		tween.duration = lower.Contains("time") ? Convert.ToSingle(lower["time"]) : 1f;
		tween.delay = lower.Contains("delay") ? Convert.ToSingle(lower["delay"]) : 0f;
		if (lower.Contains("easetype")) tween.easeType = (EaseType)lower["easetype"];
		if (lower.Contains("looptype")) tween.loopType = (LoopType)lower["looptype"];
		if (lower.Contains("oncomplete")) tween.onComplete = (string)lower["oncomplete"];
	}

	void Update()
	{
		if (stopped) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun)
		{
			waited += dt;
			if (waited < delay) return;
			Begin();
			elapsed = waited - delay;
		}
		else
		{
			elapsed += dt;
		}

		float t = duration > 0f ? elapsed / duration : 1f;
		if (loopType == LoopType.pingPong)
		{
			// Back and forth until something destroys the tween.
			float cycle = t - 2f * MathF.Floor(t / 2f);
			Apply(Vector3.LerpUnclamped(from, path, Ease(cycle <= 1f ? cycle : 2f - cycle)));
			return;
		}
		if (t < 1f)
		{
			Apply(Vector3.LerpUnclamped(from, path, Ease(t)));
			return;
		}

		Apply(to);
		stopped = true;
		if (!string.IsNullOrEmpty(onComplete)) gameObject.SendMessage(onComplete);
		Destroy(this);
	}

	// Reads the start value and target; stops a running tween of the same kind.
	void Begin()
	{
		begun = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.kind == kind && other.begun && !other.stopped)
			{
				other.stopped = true;
				Destroy(other);
			}
		}

		from = Read();
		to = from;
		string whole = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
		if (args.Contains(whole))
		{
			to = (Vector3)args[whole];
		}
		else
		{
			string[] axes = { "x", "y", "z" };
			for (int i = 0; i < 3; i++)
				if (args.Contains(axes[i])) to[i] = Convert.ToSingle(args[axes[i]]);
		}

		path = to;
		if (kind == Kind.Rotate)
			for (int i = 0; i < 3; i++)
				path[i] = from[i] + DeltaAngle(from[i], to[i]);

		if (args.Contains("speed"))
		{
			float speed = Convert.ToSingle(args["speed"]);
			duration = speed > 0f ? Vector3.Distance(from, path) / speed : 0f;
		}
	}

	Vector3 Read()
	{
		if (kind == Kind.Move) return isLocal ? transform.localPosition : transform.position;
		if (kind == Kind.Scale) return transform.localScale;
		return isLocal ? transform.localEulerAngles : transform.eulerAngles;
	}

	void Apply(Vector3 value)
	{
		if (kind == Kind.Move)
		{
			if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
		else if (kind == Kind.Scale)
		{
			transform.localScale = value;
		}
		else
		{
			if (isLocal) transform.localEulerAngles = value;
			else transform.eulerAngles = value;
		}
	}

	// Shortest signed difference from one angle to another, in (-180, 180].
	static float DeltaAngle(float current, float target)
	{
		float delta = (target - current) % 360f;
		if (delta > 180f) delta -= 360f;
		if (delta <= -180f) delta += 360f;
		return delta;
	}

	// Penner's easing curves: 0 maps to 0 and 1 to 1.
	float Ease(float t)
	{
		const float back = 1.70158f;
		switch (easeType)
		{
			case EaseType.easeInBack:
				return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack:
				t -= 1f;
				return t * t * ((back + 1f) * t + back) + 1f;
			case EaseType.easeInOutBack:
			{
				const float s = back * 1.525f;
				t *= 2f;
				if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
				t -= 2f;
				return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
			}
			case EaseType.easeInOutSine:
				return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
			case EaseType.easeOutElastic:
			{
				if (t <= 0f) return 0f;
				if (t >= 1f) return 1f;
				const float period = 0.3f;
				return MathF.Pow(2f, -10f * t) * MathF.Sin((t - period / 4f) * (2f * MathF.PI) / period) + 1f;
			}
			default:
				return t;
		}
	}
}
