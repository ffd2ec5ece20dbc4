using UnityEngine;

/// <summary>
/// Very simple script that makes it possible to select the current language in the specified UIPopupList.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start()
	{
		mList = GetComponent<UIPopupList>();

		// With no known languages, the popup keeps the items set up in the editor.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}

			mList.value = Localization.language;
		}

		// Added after value is set, so the initial selection doesn't trigger OnChange.
		EventDelegate.Add(mList.onChange, OnChange);
	}

	/// <summary>
	/// current is the popup list that raised the change.
	/// </summary>
	void OnChange () { Localization.language = UIPopupList.current.value; }
}
