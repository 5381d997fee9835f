/*
 * Wraps the object's legacy Animation component with play, delayed play, queued play, cross-fade,
 * blend, stop-and-reset and speed helpers. Most play helpers do nothing while a clip named "Death"
 * is playing. End-of-clip callbacks are stored per clip name in m_callbackMap and polled each
 * fixed tick; when a watched clip stops, the named method is sent with SendMessage. The map is
 * cleared on disable and destroy, so callbacks must be registered again after the object is
 * re-enabled. Two helpers also re-parent objects under a named child transform or detach them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// One registered end-of-clip notification; isValid is true from the tick the clip is seen playing
/// until the callback is sent.
/// </summary>
public class CallbackItem
{
	public string	animName;
	public string	callbackName;
	public bool		isValid;
	
	public CallbackItem()
	{
		
	}
};

[RequireComponent(typeof(Animation))]
public class AnimationController : FixedUpdateLimitBehaviour {
	/// <summary>
	/// The layer a clip plays on: looping clips under the clips played once, so a one-shot
	/// (attack, skill) shows over the walk or idle loop.
	/// </summary>
	public static class CLIP_PLAY_METHOD
	{
		public const int LOOP = 1;
		public const int PLAY_ONCE = 2;
	}

	private Animation m_myAnimation;
	/// <summary>
	/// Keyed by clip name, so each clip has at most one callback and registering again replaces it.
	/// </summary>
	Dictionary<string, CallbackItem> m_callbackMap = new Dictionary<string, CallbackItem>();
	public Animation myAnimation
	{
		get
		{
			// Fetches the component on first use and caches it; RequireComponent makes Unity add
			// an Animation alongside this script.
			if (m_myAnimation != null)
				return m_myAnimation;
			
			m_myAnimation = animation;
			return m_myAnimation;
		}
	}
	
	void OnDisable()
	{
		m_callbackMap.Clear();      //死亡后取消注册回调
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		m_myAnimation = null;
		m_callbackMap.Clear();
	}
	
	public override void Awake()
	{
		base.Awake();
		// With animatePhysics off, the clips advance in the normal frame loop rather than in the
		// physics step.
		myAnimation.animatePhysics = false;
	}
	
	/// <summary>
	/// 设置动画组件的播放参数
	/// </summary>
	public void SetAnimPlayOption( string animName, int iLayer, float fSpeed, WrapMode mode )
	{
		AnimationState temp = myAnimation[animName];
		
		if(temp == null)
			return;
		
		// The layer is raised to at least 1, and a negative speed becomes 0, which freezes the
		// clip rather than playing it backwards.
		temp.layer = Mathf.Max( iLayer, 1 );
		temp.speed = Mathf.Max( fSpeed, 0 );
		temp.wrapMode = mode;
	}
	
	public float GetAnimLength(string animName)
	{
		AnimationState temp = myAnimation[animName];
		if(temp == null)
			return 0f;
		
		return temp.length;
	}
	
	/// <summary>
	/// 设置动画的播放持续时间
	/// </summary>
	public void SetAnimPlayOption( string animName, float fLastTime )
	{
		AnimationState temp = myAnimation[animName];
		
		if(temp == null)
			return;
		
		// Speed stretches the clip to fLastTime seconds: a 2 s clip with fLastTime 0.5 gets speed
		// 4; a zero or negative time gives an unusable ratio, so it is replaced by 1.
		float speed = temp.length / fLastTime;
		if( fLastTime < TMath.Epsilon )
		{
			speed = 1.0f;
		}
		
		temp.speed = Mathf.Max(speed,0);
	}
	
	public bool HasAnim(string animName)
	{
		if(myAnimation.GetClip(animName) == null)
		{
			return false;
		}
		
		return true;
	}
	
	public bool IsPlaying(string animName)
	{
		return myAnimation.IsPlaying(animName);
	}
	
	public void Play()
	{
		myAnimation.Play();
	}
	/// <summary>
	/// Plays the specified animation    播放指定动画
	/// </summary>
	public void Play(string animName)
	{
		// Once Death is playing, no other clip may replace it.
		if(myAnimation.IsPlaying("Death"))   //如果当前播放的是Death动作
			return;
		
		if(myAnimation.GetClip(animName) != null)
		{
			myAnimation.Play(animName);
		}
	}
	
	public void DelayPlay(string animName, float fTime)
	{
		if(myAnimation.IsPlaying("Death"))
			return ;
		
		if(myAnimation.GetClip(animName) != null)
		{
			StartCoroutine(DelayPlayAnim(animName,fTime));  //开启延迟播放动画的纤程操作
		}
	}
	
	IEnumerator DelayPlayAnim(string animName, float fTime)
	{
		// Death is checked only before the wait; after fTime the clip is played without checking
		// again.
		if(myAnimation.IsPlaying("Death"))
			yield break;
		
		yield return new WaitForSeconds(fTime); //延迟播放的时间
		myAnimation.Play(animName);
	}
	
	public void CrossFade(string animName)
	{
		if(myAnimation.IsPlaying("Death"))
			return;
		
		if(HasAnim(animName))
		{
			myAnimation.CrossFade(animName);
		}
	}
	
	/// <summary>
	/// Unlike the one-argument overload, this does not check that the clip exists first.
	/// </summary>
	public void CrossFade(string animName, float fadeLength)
	{
		if(myAnimation.IsPlaying("Death"))
			return;
		
		myAnimation.CrossFade(animName,fadeLength);
	}
	
	public void PlayQueued(string animName)   //队列播放，当前动画播放完后播放
	{
		if(myAnimation.IsPlaying("Death"))
			return;
		
		if(myAnimation.GetClip(animName) != null)
		{
			myAnimation.PlayQueued(animName);
		}
	}
	
	public void DelayPlayQueued(string animName, float fTime)
	{
		if(myAnimation.IsPlaying("Death"))
			return ;
		
		if(myAnimation.GetClip(animName) != null)
		{
			StartCoroutine(DelayPlayAnimQueued(animName,fTime));
		}
	}
	
	IEnumerator DelayPlayAnimQueued(string animName, float fTime)
	{
		if(myAnimation.IsPlaying("Death"))
			yield break;
		
		yield return new WaitForSeconds(fTime);
		// Queued after the delay, so it starts once the current clip finishes.
		myAnimation.PlayQueued(animName);
	}
	/// <summary>
	/// Blend参数TargetWeight随时间，FadeLength混合时间。
	/// 播放动画AnimationName，渐变的控制FadeLength和TargetWeight。
	/// 这个函数是和Play函数相似的，但是它是修改角色上下身相关骨骼的权重，例如，你播放一个蹲的动画，只修改下身骨骼的权重，角色上身动画继续播放。
	/// </summary>
	public void Blend(string animName, float fTargetWeight, float fFadeLength)
	{
		if(myAnimation.IsPlaying("Death"))
			return;
		
		myAnimation.Blend(animName,fTargetWeight,fFadeLength);
	}
	
	public void Stop(string animName)
	{
		// After stopping, the clip is rewound, enabled just long enough for Sample to pose the
		// model on its first frame, then disabled so it does not keep playing.
		myAnimation.Stop(animName);
		AnimationState animState = myAnimation[animName];
		if(animState != null)
		{
			animState.time = 0.0f;
			animState.enabled = true;
			myAnimation.Sample();
			animState.enabled = false;
		}
	}
	
	public void Stop()
	{
		myAnimation.Stop();
		// Each state is sampled on its own, so the pose comes from whichever state is sampled
		// last.
		foreach (AnimationState state in myAnimation)
		{
			if(state != null)
			{
				state.time =0.0f;
				state.enabled = true;
				myAnimation.Sample();
				state.enabled = false;
			}
			
		}
	}
	
	public override void TStart ()
	{
		
	}
	
	public void Rewind()
	{
		myAnimation.Rewind();
	}
	
	public void Rewind(string anim)
	{
		myAnimation.Rewind(anim);
	}
	
	/// <summary>
	/// Gives the same first-frame pose as Stop(string) without calling Animation.Stop first.
	/// </summary>
	public void ResetAnimTime(string  anim)
	{
		if(HasAnim(anim))
		{
			AnimationState animState = myAnimation[anim];
			if(animState != null)
			{
				animState.time = 0.0f;
				animState.enabled = true;
				myAnimation.Sample();
				animState.enabled = false;
			}
		}
	}
	
	public void Sample()
	{
		myAnimation.Sample();
	}
	
	 /// <summary>
	 /// Registers the checker.
	 /// </summary>
	 /// <returns>
	 /// true 注册成功,false 失败
	 /// </returns>
	 /// <param name='callback'>动作播放完成后的回调函数</param>
    public bool registerCallback(string animName, string callback)
	{
		// AnimationState converts to bool, so registration succeeds only if the component has a
		// clip with this name.
		if(base.animation[animName])
		{
			// Removing the old entry first keeps Add from throwing on a duplicate key; the new
			// item starts with isValid false.
			if(m_callbackMap.ContainsKey(animName))
			{
				m_callbackMap.Remove(animName);
			}
			CallbackItem checker = new CallbackItem();
			checker.animName = animName;
			checker.callbackName = callback;
			m_callbackMap.Add(animName, checker);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Removes the callback.      注销回调函数
	/// </summary>
	/// <param name='animName'>
	/// Anim name.
	/// </param>
	public void removeCallback(string animName)
	{
		m_callbackMap.Remove(animName);
	}
	
	/// <summary>
	/// 循环检测注册的动作，动作播放完成后，发送相关回调函数
	/// </summary>
	public override void TFixedUpdate(float delta)
	{
		// The whole poll is skipped on ticks when the base class's TryFixedUpdate returns false.
		if(!TryFixedUpdate())
			return;
		
		foreach(KeyValuePair<string, CallbackItem> pair in m_callbackMap)	//需通知的循环
		{
			CallbackItem callback = pair.Value;		//回调函数
			bool hasPlay = myAnimation.IsPlaying(callback.animName);
			
			// Two-phase check: the first tick the clip is seen playing arms the item, and the
			// first tick it is seen stopped sends the message and disarms it, so each play sends
			// one message.
			if(!callback.isValid && hasPlay)	//只有播放了
			{
				callback.isValid = true;		//是有效的
			}
			else if(callback.isValid && !hasPlay)	//播放后就调用
			{
				callback.isValid = false;
				// SendMessage reaches every script on this GameObject; DontRequireReceiver keeps a
				// missing method from logging an error.
				this.SendMessage(callback.callbackName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void BindGameObjectToBone(string strBoneName,GameObject obj)
	{
		if(obj)
		{
			// FindChild takes a child name or a slash-separated path below this transform; nothing
			// happens when it is not found.
			Transform boneTran = transform.FindChild(strBoneName);
			if(boneTran != null)
			{
				obj.transform.parent = boneTran;
			}
		}
	}
	
	public void RemoveGameObjectFromBone(GameObject obj)
	{
		if(obj != null)
		{
			// Clearing the parent moves the object to the scene root.
			obj.transform.parent = null;
		}
	}
	
	[Obfuscation(Exclude=true)]
	public void OnPreDieMessage()
	{
	
	}
	
	public void ResetAll()
	{
		
	}
	public void ResetAll(params object[] initobjs)
	{
		
	}
}
