/*
 * Animates a loading label by adding one dot per call to a base text and resetting after the third
 * dot, with a color tag prefixed before the text is set on this object's TotemUILabel. The
 * lifecycle methods here are empty, so the text changes only when its methods are called directly.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

internal class PVPSearchingAni : MonoBehaviour
{
	private const string TEXT_COLOR = "[b0ef29]";

	private const int LOADING_TEXT = 10000049;

	private const int DOT_COUNT = 3;

	private int updateFactor;

	public int duration = 50;

	private int current_dot_count = 1;

	private string mDefaultString = string.Empty;

	private string m_loading_text = string.Empty;

	private void Awake()
	{
	}

	private void InitLoadingText()
	{
		this.m_loading_text = string.Empty;
		this.m_loading_text += this.mDefaultString;
	}

	private void SetLoadingTextContent()
	{
		// The counter starts at 1, so the first cycle shows two dots before resetting, and later
		// cycles show three; Substring cuts the text back to the base length.
		if (this.current_dot_count == 3)
		{
			this.current_dot_count = 0;
			this.m_loading_text = this.m_loading_text.Substring(0, this.mDefaultString.Length);
		}
		else
		{
			this.current_dot_count++;
			this.m_loading_text += ".";
		}
		base.transform.GetComponent<TotemUILabel>().SetText(new TotemString("[b0ef29]" + this.m_loading_text));
	}

	private void OnEnable()
	{
	}

	private void Update()
	{
	}
}
