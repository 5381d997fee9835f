/*
 * Slides the main menu's panels in and out with NGUI TweenPosition toggles, keeping a flag per
 * panel for whether it has been toggled out. The selection button and the friends button each
 * start a coroutine. That coroutine first retracts whatever is in the way, waits, and then toggles
 * its own panels. isMoving blocks further clicks until setMovingFalse runs 0.5 seconds after the
 * coroutine ends, or until the object is disabled. While a selection toggle runs, a mask collider
 * blocks input. On each enable, the selection panel opens by itself after one second if the module
 * is unlocked.
 */
using System.Collections;
using UnityEngine;

public class MainUITweenScript : UnlockMoudleUnit
{
	public void Start()
	{
		base.Start();
		this.isMoving = false;
		UIEventListener.Get(this.m_clickSelection).onClick += new UIEventListener.VoidDelegate(this.OnSelectionClick);
		UIEventListener.Get(this.m_clickFriends).onClick += new UIEventListener.VoidDelegate(this.OnFriendClick);
		if (null != this.m_selectionMsak)
		{
			this.m_maskBoxCollider = this.m_selectionMsak.GetComponent<BoxCollider>();
		}
	}

	public void OnEnable()
	{
		// The mask starts off on every enable. It can be left on if the object was disabled
		// mid-move.
		if (null != this.m_maskBoxCollider)
		{
			this.m_maskBoxCollider.enabled = false;
		}
		// The arrow is looked up on every enable. selectOpen needs it, so the selection group must
		// contain a child named selectArr.
		this.m_selectArr = this.m_grpSelection.transform.FindChild("selectArr").gameObject;
		base.StartCoroutine(this.DelayOpenMainMenu(1f));
	}

	private IEnumerator DelayOpenMainMenu(float fDelay)
	{
		yield return new WaitForSeconds(fDelay);
		// The automatic open is skipped when the module is locked or the selection panel is
		// already out. Otherwise it goes through the normal click path, including the isMoving
		// guard.
		if (!this.IsLocked && !this.m_arrEachTween[1])
		{
			this.OnSelectionClick(this.m_clickSelection);
		}
		yield break;
	}

	public override void DoCurrentStateStaff()
	{
	}

	/// <summary>
	/// Clicks that arrive while a move is in progress are ignored, not queued.
	/// </summary>
	private void OnSelectionClick(GameObject go)
	{
		if (!this.isMoving)
		{
			if (null != this.m_maskBoxCollider)
			{
				this.m_maskBoxCollider.enabled = true;
			}
			this.isMoving = true;
			base.StartCoroutine(this.selectOpen());
		}
	}

	private void OnFriendClick(GameObject go)
	{
		if (!this.isMoving)
		{
			this.isMoving = true;
			base.StartCoroutine(this.friendOpen());
		}
	}

	private IEnumerator friendOpen()
	{
		if (this.m_grpSelection != null)
		{
			TweenPosition twp = this.m_grpSelection.GetComponent<TweenPosition>();
			// When the selection panel is out and the friends panel is in, both the selection
			// panel and the chat panel are retracted first, followed by a one-second wait.
			if (twp != null && this.m_arrEachTween[1] && !this.m_arrEachTween[0])
			{
				twp.active = true;
				twp.Toggle();
				this.m_arrEachTween[1] = !this.m_arrEachTween[1];
				TweenPosition twF = this.m_grpChat.GetComponent<TweenPosition>();
				if (twF != null && !this.m_arrEachTween[3])
				{
					twF.active = true;
					twF.Toggle();
					this.m_arrEachTween[3] = !this.m_arrEachTween[3];
				}
				yield return new WaitForSeconds(1f);
			}
		}
		// The selections and friends panels are toggled without checking their flags. Each click
		// flips both, and the open button's sprite flips to match.
		if (this.m_grpSelections != null)
		{
			TweenPosition twp = this.m_grpSelections.GetComponent<TweenPosition>();
			if (twp != null)
			{
				twp.active = true;
				twp.Toggle();
				this.m_arrEachTween[2] = !this.m_arrEachTween[2];
			}
		}
		if (this.m_grpFriends != null)
		{
			TweenPosition twp = this.m_grpFriends.GetComponent<TweenPosition>();
			if (twp != null)
			{
				twp.active = true;
				twp.Toggle();
				this.m_arrEachTween[0] = !this.m_arrEachTween[0];
				UISprite sprite = this.m_grpFriends.transform.FindChild("btn_Open/Background").GetComponent<UISprite>();
				if (sprite != null)
				{
					if ("friendOpen" == sprite.spriteName)
					{
						sprite.spriteName = "friendClose";
					}
					else
					{
						sprite.spriteName = "friendOpen";
					}
				}
			}
		}
		// The guard clears half a second after the coroutine ends, not when the tweens finish.
		base.Invoke("setMovingFalse", 0.5f);
		yield break;
	}

	private IEnumerator selectOpen()
	{
		if (this.m_grpSelection != null)
		{
			// Selection out: retract it, bring chat back if it is away, then hide the arrow after
			// one second.
			if (this.m_arrEachTween[1])
			{
				TweenPosition twp = this.m_grpSelection.GetComponent<TweenPosition>();
				if (twp != null)
				{
					twp.active = true;
					twp.Toggle();
					this.m_arrEachTween[1] = !this.m_arrEachTween[1];
				}
				if (this.m_grpChat != null)
				{
					TweenPosition twp2 = this.m_grpChat.GetComponent<TweenPosition>();
					if (twp2 != null && !this.m_arrEachTween[3])
					{
						twp2.active = true;
						twp2.Toggle();
						this.m_arrEachTween[3] = !this.m_arrEachTween[3];
					}
				}
				yield return new WaitForSeconds(1f);
				this.m_selectArr.SetActive(false);
			}
			else
			{
				// Selection in: show the arrow, pull back the friends and selections panels if
				// friends is out and wait 0.6 seconds, send chat away, then slide the selection
				// panel out.
				this.m_selectArr.SetActive(true);
				if (this.m_grpSelections != null && this.m_grpFriends != null && this.m_arrEachTween[0])
				{
					TweenPosition twp = this.m_grpSelections.GetComponent<TweenPosition>();
					if (twp != null)
					{
						twp.active = true;
						twp.Toggle();
						this.m_arrEachTween[2] = !this.m_arrEachTween[2];
					}
					TweenPosition twpp = this.m_grpFriends.GetComponent<TweenPosition>();
					if (twpp != null)
					{
						twpp.active = true;
						twpp.Toggle();
						this.m_arrEachTween[0] = !this.m_arrEachTween[0];
						UISprite sprite = this.m_grpFriends.transform.FindChild("btn_Open/Background").GetComponent<UISprite>();
						if (sprite != null)
						{
							if ("friendOpen" == sprite.spriteName)
							{
								sprite.spriteName = "friendClose";
							}
							else
							{
								sprite.spriteName = "friendOpen";
							}
						}
					}
					yield return new WaitForSeconds(0.6f);
				}
				if (this.m_grpChat != null)
				{
					TweenPosition twp2 = this.m_grpChat.GetComponent<TweenPosition>();
					if (twp2 != null && this.m_arrEachTween[3])
					{
						twp2.active = true;
						twp2.Toggle();
						this.m_arrEachTween[3] = !this.m_arrEachTween[3];
					}
				}
				if (this.m_grpSelection != null && !this.m_arrEachTween[1])
				{
					TweenPosition twp = this.m_grpSelection.GetComponent<TweenPosition>();
					if (twp != null)
					{
						twp.active = true;
						twp.Toggle();
						this.m_arrEachTween[1] = !this.m_arrEachTween[1];
					}
				}
			}
		}
		base.Invoke("setMovingFalse", 0.5f);
		yield break;
	}

	/// <summary>
	/// Clears the click guard and drops the input mask.
	/// </summary>
	private void setMovingFalse()
	{
		this.isMoving = false;
		if (null != this.m_maskBoxCollider)
		{
			this.m_maskBoxCollider.enabled = false;
		}
	}

	/// <summary>
	/// Clears the same state on disable, so the menu does not come back still locked as moving.
	/// </summary>
	private void OnDisable()
	{
		this.isMoving = false;
		if (null != this.m_maskBoxCollider)
		{
			this.m_maskBoxCollider.enabled = false;
		}
	}

	public GameObject m_grpFriends;

	public GameObject m_grpSelection;

	public GameObject m_grpSelections;

	public GameObject m_grpChat;

	public GameObject m_selectionMsak;

	public GameObject m_clickChat;

	public GameObject m_clickSelection;

	public GameObject m_clickFriends;

	private GameObject m_selectArr;

	/// <summary>
	/// Flag indexes: 0 friends, 1 selection, 2 selections, 3 chat. Chat starts as true. Example:
	/// from {F,F,F,T}, the automatic open toggles chat and selection to give {F,T,F,F}. A friends
	/// click then gives {T,F,T,T}.
	/// </summary>
	private bool[] m_arrEachTween = new bool[]{
		false,
		false,
		false,
		true
	};

	private bool isMoving;

	private BoxCollider m_maskBoxCollider;
}
