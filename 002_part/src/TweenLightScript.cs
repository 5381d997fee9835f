/*
 * Pulses this object's UISprite alpha between 0 and 1 while enabled: whenever alpha reaches either
 * end, a TweenColor toward the other end starts and lasts DeltaTime seconds.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

internal class TweenLightScript : MonoBehaviour
{
	private UISprite m_sprite;

	public float DeltaTime = 2f;

	private bool isActive;

	private float m_oldTime;

	private void OnEnable()
	{
		this.m_sprite = base.gameObject.GetComponent<UISprite>();
		this.m_oldTime = Time.time;
		this.isActive = true;
	}

	private void Update()
	{
		if (this.isActive)
		{
			// Thresholds near each end avoid exact float comparison; while alpha is in between, no
			// new tween starts, so the running one finishes first.
			if (1E-05f > this.m_sprite.color.a)
			{
				Color color = this.m_sprite.color;
				color.a = 1f;
				TweenColor.Begin(base.gameObject, this.DeltaTime, color);
			}
			else if (0.99999f < this.m_sprite.color.a)
			{
				Color color2 = this.m_sprite.color;
				color2.a = 0f;
				TweenColor.Begin(base.gameObject, this.DeltaTime, color2);
			}
		}
	}

	private void OnDisable()
	{
		this.isActive = false;
	}
}
