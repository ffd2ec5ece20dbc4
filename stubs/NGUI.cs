// Stand-in for NGUI's tweeners, popup list, event delegates, localization and NGUITools: a small working replacement written from the game's calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a value from `from` to `to` over `duration` seconds while enabled.
/// The factor runs 0..1; direction is +1 (towards `to`) or -1 (towards `from`).
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float duration = 1f;

	float mFactor = 0f;
	float mDirection = 1f;

	/// <summary>Runs towards `to` from where the tween now is.</summary>
	public void PlayForward ()
	{
		mDirection = 1f;
		enabled = true;
	}

	/// <summary>Runs back towards `from` from where the tween now is.</summary>
	public void PlayReverse ()
	{
		mDirection = -1f;
		enabled = true;
	}

	void Update ()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		mFactor += step * mDirection;

		if (style == Style.Once)
		{
			if (mFactor >= 1f || mFactor <= 0f)
			{
				mFactor = Mathf.Clamp01(mFactor);
				OnUpdate(mFactor);
				enabled = false;
				return;
			}
		}
		else if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= 1f;
			else if (mFactor < 0f) mFactor += 1f;
			mFactor = Mathf.Clamp01(mFactor);
		}
		else
		{
			// PingPong: turn round at each end.
			if (mFactor > 1f)
			{
				mFactor = 2f - mFactor;
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = 1f;
			}
			mFactor = Mathf.Clamp01(mFactor);
		}

		OnUpdate(mFactor);
	}

	/// <summary>Applies the value at factor t (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate (float t);

}

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void OnUpdate (float t) { transform.localScale = Vector3.LerpUnclamped(from, to, t); }
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float t) { transform.localPosition = Vector3.LerpUnclamped(from, to, t); }
}

/// <summary>Tweens transform.localEulerAngles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate (float t) { transform.localEulerAngles = Vector3.LerpUnclamped(from, to, t); }
}

/// <summary>Wraps a no-argument callback so it can sit in a list such as UIPopupList.onChange.</summary>
public class EventDelegate
{
	public delegate void Callback ();

	Callback mCallback;

	public EventDelegate (Callback callback) { mCallback = callback; }

	public void Execute ()
	{
		if (mCallback != null) mCallback();
	}

	public static void Add (List<EventDelegate> list, Callback callback)
	{
		if (list != null && callback != null) list.Add(new EventDelegate(callback));
	}
}

/// <summary>A list of choices; setting value selects one and runs onChange.</summary>
public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange is running, for the handlers to read.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	string mSelected;

	public string value
	{
		get { return mSelected; }
		set
		{
			mSelected = value;

			UIPopupList previous = current;
			current = this;
			// Copied so a handler that adds to onChange does not break the loop.
			foreach (EventDelegate del in new List<EventDelegate>(onChange))
			{
				if (del != null) del.Execute();
			}
			current = previous;
		}
	}
}

/// <summary>Known languages and the chosen one (kept in PlayerPrefs under "Language").</summary>
public static class Localization
{
	const string Key = "Language";

	/// <summary>Null until a dictionary is loaded with Load.</summary>
	public static string[] knownLanguages { get; private set; }

	/// <summary>Loads a dictionary's list of languages.</summary>
	public static void Load (string[] languages)
	{
		knownLanguages = languages;
	}

	public static string language
	{
		get
		{
			string saved = PlayerPrefs.GetString(Key);
			return saved != "" || knownLanguages == null || knownLanguages.Length == 0 ? saved : knownLanguages[0];
		}
		set { PlayerPrefs.SetString(Key, value); }
	}
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
