/*
 * On enable, plays the win or lose animation and exits the game normally, either on click or by
 * itself after three seconds.
 */
using UnityEngine;

public class HUD_ExitFight : EventMonoBehavior {
	public bool IsWin = true;
	
	public HUD_ExitFight()
	{
	}

	private void OnEnable()
	{
		// If the object is still active after three seconds, OverTime exits as if clicked; only
		// the win branch also plays a particle effect.
		Invoke("OverTime", 3.0f);             // 3秒倒计时后点击没反应，自动关闭
		
		Animation _anim;
		if (IsWin)
		{
			_anim = transform.FindChild("combat_win_new/win_Gact").animation;
			
			ParticleSystem particle = transform.FindChild ("combat_win_new/P0").particleSystem;
			if(particle != null)
				particle.Play(true);
		}
		else
		{
			_anim = transform.FindChild("combat_lose_new/win_Gact").animation;
		}

		if (_anim != null)
		_anim.Play();
	}
	
	private void OverTime()
	{
		if (gameObject.active)
			OnClick();
	}
	
	private void OnClick()
	{
		GameController.Instance.ExitGameNormally();		
	}
}
