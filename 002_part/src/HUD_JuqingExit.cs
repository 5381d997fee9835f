/*
 * Fades a full-screen mask for story transitions. JuqingInShow starts it opaque and JuqingOutShow
 * transparent; both activate the object and run Disappear. Disappear tweens the mask to the
 * opposite alpha over two seconds, then sets the message text and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class HUD_JuqingExit : EventMonoBehavior {
	private UISprite m_back_sprite;
	private TotemUILabel m_message_label;
	
	public HUD_JuqingExit()
	{
	}
	
	private void OnEnable()
	{
		// Runs each time the object is activated, including by the show methods, so the message
		// starts blank.
		m_message_label = transform.FindChild("message").GetComponent<TotemUILabel>();
		m_message_label.SetText(new TotemString(string.Empty));
		
		m_back_sprite = transform.FindChild("mask").GetComponent<UISprite>();
	}
	
	public void JuqingInShow()
	{
		// This lookup covers calls made before OnEnable has cached the mask.
		if (m_back_sprite == null) m_back_sprite = transform.FindChild("mask").GetComponent<UISprite>();
		Color color = m_back_sprite.color;
		color.a = 1.0f;
		m_back_sprite.color = color;
		
		gameObject.SetActiveRecursively(true);
		StartCoroutine(Disappear());
	}
	
	public void JuqingOutShow()
	{
		if (m_back_sprite == null) m_back_sprite = transform.FindChild("mask").GetComponent<UISprite>();
		Color color = m_back_sprite.color;
		color.a = 0.0f;
		m_back_sprite.color = color;
		
		gameObject.SetActiveRecursively(true);
		StartCoroutine(Disappear());
	}
	
	private void OverTime()
	{
		GameController.Instance.ExitGameNormally();	
	}			

	private IEnumerator Disappear()
	{
		Color color = m_back_sprite.color;
		// An alpha above 0.5 fades to 0, otherwise to 1; for example, JuqingInShow's alpha of 1
		// fades to 0.
		if (color.a > 0.5f)
		{
			color.a = 0.0f;
		}
		else
		{
			color.a = 1.0f;
		}
		TweenColor.Begin(m_back_sprite.gameObject, 2.0f, color);
		
		yield return new WaitForSeconds(2.0f);
		m_message_label.SetText(new TotemString(10000393));

		gameObject.SetActiveRecursively(false);	
	}
}
