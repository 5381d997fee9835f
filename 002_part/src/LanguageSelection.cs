using UnityEngine;

/// <summary>
/// Fills the attached popup list with the known languages and switches the language when the selection changes.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start()
	{
		mList = GetComponent<UIPopupList>();

		if (Localization.knownLanguages != null)
		{
			// Drops any items set in the editor, so the list holds only the known languages.
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}

			mList.value = Localization.language;
		}

		// Subscribed after the current value is set, so the setup above does not fire OnChange.
		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange()
	{
		Localization.language = UIPopupList.current.value;
	}
}
