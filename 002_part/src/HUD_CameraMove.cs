/*
 * Toggles the main camera's field of view between two levels 7 apart, easing each change in
 * Update. Start narrows the view by 7 and wires the BBBB button. Each OnCameraUpClick then
 * alternates widening and narrowing, flipping clickTime between 1 and 0 and swapping the button
 * sprite. In qualifying play the static m_isCanmove flag is cleared and the button hidden, which
 * blocks every method; nothing here sets the flag back.
 */
using UnityEngine;

public class HUD_CameraMove : MonoBehaviour {
	public static bool m_isCanmove = true;
	
	private bool m_isMoving	= false;
	private float m_startTime;
	private float m_startValue;
	private float m_endValue;
	private float m_moveTime = 0.5f;
	private float m_journeyLength = 7.0f;
	
	private CameraController	m_gameCamera;
	private float speed;
	private float deltaSpeed;
	private int	clickTime;
	
	private void Start () 
	{
		if(GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
		{
			m_isCanmove = false;
			this.transform.FindChild ("BBBB").active = false;
		}
		else
		{
			m_gameCamera	= Camera.mainCamera.gameObject.GetComponent<CameraController>();
			Camera.mainCamera.fieldOfView	-= m_journeyLength;
			clickTime = 1;
			// 7 / 0.5 gives 14 field-of-view units per second.
			speed = m_journeyLength / m_moveTime;
			this.transform.FindChild ("BBBB").GetComponent<UISprite>().spriteName = "small";
			UIEventListener.Get(this.transform.FindChild ("BBBB").gameObject).onClick = OnCameraUpClick;
		}
	}
	
	public void OnCameraUpClick(GameObject go) {
		if(!m_isCanmove)
			return ;
		// A click during a move is ignored, so the start and end values cannot change mid-tween.
		if (m_gameCamera != null && !m_isMoving)
		{
			float k = Camera.mainCamera.fieldOfView;
			m_startTime = Time.time;
			m_startValue = Camera.mainCamera.fieldOfView;
			
			if(clickTime == 1)
			{
				m_endValue = m_startValue + m_journeyLength;
				m_isMoving = true;
				clickTime -- ;
				this.transform.FindChild ("BBBB").GetComponent<UISprite>().spriteName = "big";
			}
			else if(clickTime == 0)
			{
				m_endValue = m_startValue - m_journeyLength;
				m_isMoving = true;
				clickTime ++ ;
				this.transform.FindChild ("BBBB").GetComponent<UISprite>().spriteName = "small";
			}
				
		}
	}

	/// <summary>
	/// Narrows by 7 while clickTime is above -1, letting it drop to -1; unlike the up click, it
	/// leaves the sprite alone.
	/// </summary>
	public void OnCameraDownClick(GameObject go) {	
		if(!m_isCanmove)
			return ;
		if (m_gameCamera != null && !m_isMoving)
		{
			float k = Camera.mainCamera.fieldOfView;
			m_startTime = Time.time;
			m_startValue = Camera.mainCamera.fieldOfView;
			m_endValue = m_startValue - m_journeyLength;
			if(clickTime > -1)
			{	
				m_isMoving = true;
				clickTime -- ;
			}
		}
	}

	private void Update()
	{
		if(!m_isCanmove)
			return ;
		if (m_isMoving)
		{
			// fracJourney equals elapsed seconds times 2. After 0.25 s it is 0.5, halfway, and the
			// end value is reached at 0.5 s. Mathf.Lerp clamps above 1, so the view holds the end
			// value until the move stops at 1.5 (0.75 s).
			float distCovered = (Time.time - m_startTime) * speed;
		
			float fracJourney = distCovered / m_journeyLength;
			Camera.mainCamera.fieldOfView = (float)Mathf.Lerp(m_startValue, m_endValue, fracJourney);
			if(fracJourney >= 1.5f)
			{
				m_isMoving = false;
			}
		}
	}
}
