using UnityEngine;

[AddComponentMenu("Camera-Control/GameCamera")]
public class ArtCameraController : MonoBehaviour
{
    /// <summary>
    /// Of the fields declared here, only the damping and the three zone widths are read in this
    /// code. m_Damping is a per-second rate: each Lerp below moves m_Damping * Time.deltaTime of
    /// the remaining gap per frame, 3 * (1/60) = 5% at 60 fps.
    /// </summary>
    private float m_MaxDistance = 500f;
    private float m_MinDistance = 10f;
    private float m_defaultDistance = 20f;
    private float m_Damping = 3f;
    /// <summary>
    /// Edge-scroll bands in screen pixels. The left band runs from x = -150 to 70. The right band
    /// covers the 150 pixels past Screen.width, plus a 70-pixel strip that ends m_KuangZoneWidth
    /// pixels short of the right edge.
    /// </summary>
    private int m_triggerZoneWidth = 70;
    private int m_triggerOutScreenZoneWidth = 150;
    private int m_KuangZoneWidth = 235;

    private bool m_isPlayMoveAni = false;
    private Vector2 m_ForwardNear;
    private Vector2 m_ForwardFar;

    /// <summary>
    /// The pitch (x angle) runs from the low angle to the high angle, and GetFixedCameraPos maps
    /// that pitch linearly onto the segment from CameraLowPos to CameraHighPos, so height and
    /// distance follow the tilt.
    /// </summary>
    private static Vector3 CameraLowPos = new Vector3(0,9.2799f,25.71f);
    private static Vector3 CameraLowAngle = new Vector3(11.706f,180,0f);
    private static Vector3 CameraHighPos = new Vector3(0f, 35f, 28.949f);
    private static Vector3 CameraHighAngle = new Vector3(40.568f, 180f, 0f);

    private static int fFOV_Small = 30;
    private static int fFOV_Big = 35;

    /// <summary>
    /// Starting pitch set in Start; it lies between the low and high angles, about 46% of the way
    /// along.
    /// </summary>
    private static float CamerOriAngle = 25.066f;

    public float currentCameraXAngle
    {
        get
        {
            return m_currentCameraXAngle;
        }

        set
        {
            m_currentCameraXAngle = value;
        }
    }

    /// <summary>
    /// Pitch the camera is currently at, kept in step with transform.localRotation by the zoom and
    /// rotation steps in Update.
    /// </summary>
    private float m_currentCameraXAngle = CameraLowAngle.x;
    private Vector2 m_startDragPos = new Vector2(0, 0);

    private static float CameraOffsetX = 0f;

    private Vector3 m_oriPostion;
    private Vector3 m_oriForward;
    private Vector3 m_currentMoveTarget;
    private float m_targetRotAngleX;

    /// <summary>
    /// m_isNeedMove and m_isNeedRot mark an active glide or tilt; while either is set, Update
    /// ignores wheel zoom and edge or key panning.
    /// </summary>
    private bool m_isNeedMove = false;
    private bool m_isNeedRot = false;

    public bool IsNeedMove
    {
        get
        {
            return m_isNeedMove;
        }
    }

    private GameObject m_followTarget;

    private bool m_effectLocked = false;
    /// <summary>
    /// Blocks player input and SetPosition; ForceMoveSetPosition, forcePosition and FollowTarget
    /// still move the camera.
    /// </summary>
    private bool m_canMoveLocked = false;
	
	public bool m_isUseBigfov;
    public bool Locked
    {
        get
        {
            return m_canMoveLocked;
        }
        set
        {
            m_canMoveLocked = value;
        }
    }

    public Vector3 oriPos
    {
        get { return m_oriPostion; }
        set { m_oriPostion = value; }
    }

    public Vector3 oriForward
    {
        get { return m_oriForward; }
        set { m_oriForward = value; }
    }

    public GameObject FollowTarget
    {
        get { return m_followTarget; }
        // A non-null target starts a follow glide that lasts until the target is cleared. Update
        // never clears it on arrival.
        set
        {
            m_followTarget = value;
            if (m_followTarget != null)
            {
                m_isNeedMove = true;
            }
            else
            {
                m_isNeedMove = false;
            }
        }
    }

    /// <summary>
    /// Requests a tilt to a pitch between the low and high angles; lerpT 0.5 gives 11.706 + 0.5 *
    /// 28.862 = 26.137. Calls made while a tilt is running are ignored.
    /// </summary>
    public void DoMoveUpAnim(float lerpT)
    {
        if(!m_isNeedRot)
        {
            m_targetRotAngleX = Mathf.Lerp(CameraLowAngle.x, CameraHighAngle.x, Mathf.Clamp01(lerpT));
			m_isNeedRot = true;
        }
    }

    void Start()
    {
        // Keeps the scene-placed position for ResetToOri before the camera is moved to its
        // starting pitch below.
        oriPos = transform.localPosition;

        if (m_isUseBigfov)
        {
            Camera.mainCamera.fov = fFOV_Big;
        }
        else
        {
            Camera.mainCamera.fov = fFOV_Small;
        }

        transform.localPosition = GetFixedCameraPos(CamerOriAngle);
        transform.localRotation = Quaternion.Euler(CamerOriAngle, CameraHighAngle.y, CameraHighAngle.z);
        m_currentCameraXAngle = CamerOriAngle;
    }

    public Vector3 GetFixedCameraPos(float currentAngle)
    {
        // t is not clamped, so a pitch outside the low-high range extrapolates past either end. At
        // the start pitch t = 13.36 / 28.862 ≈ 0.463, giving y ≈ 21.19 and z ≈ 27.21.
        float t = (currentAngle - CameraLowAngle.x) / (CameraHighAngle.x - CameraLowAngle.x);

        return Vector3.Lerp(CameraLowPos, CameraHighPos, t);
    }
    void Update()
    {
        float horizontal = 0f;
        float vertical = 0f;
        float zoom = 0f;
        bool anUp = false;
        bool dnUp = false;
        bool lfKeyDown = false;
        bool rtKeyDown = false;
        bool isZooming = false;

        Vector3 mousePos = Input.mousePosition;

        // Input is read only when unlocked and not following. Edge scrolling applies only with the
        // mouse between 100 pixels from the bottom and 130 from the top.
        if (!m_canMoveLocked && m_followTarget == null)
        {
            horizontal = Input.GetAxisRaw("Horizontal");
            vertical = Input.GetAxisRaw("Vertical");
            zoom = Input.GetAxisRaw("Mouse ScrollWheel");

            lfKeyDown = GInput.Instance.GetKey(KeyCode.A);
            rtKeyDown = GInput.Instance.GetKey(KeyCode.D);

            mousePos = Input.mousePosition;
            if (mousePos.y > 100 && mousePos.y < Screen.height - 130)
            {
                if (mousePos.x < m_triggerZoneWidth && mousePos.x > -m_triggerOutScreenZoneWidth)
                {
                    horizontal = -1f;
                }
                else if ((mousePos.x > Screen.width && mousePos.x < Screen.width + m_triggerOutScreenZoneWidth)
                    || (mousePos.x > Screen.width - m_KuangZoneWidth - m_triggerZoneWidth && mousePos.x < Screen.width - m_KuangZoneWidth))
                {
                    horizontal = 1f;
                }
            }
        }

        // anUp and dnUp are never set above, so these two branches do not run.
        if (anUp && !dnUp)
        {
            m_currentMoveTarget = transform.localPosition;
            m_isNeedMove = false;

            vertical = 1;
        }
        if (!anUp && dnUp)
        {
            m_currentMoveTarget = transform.localPosition;
            m_isNeedMove = false;
            vertical = -1;
        }

        // A or D overrides edge scrolling and cancels any glide by pinning the move target to the
        // current position.
        if (lfKeyDown && !rtKeyDown)
        {
            m_currentMoveTarget = transform.localPosition;
            m_isNeedMove = false;

            horizontal = -1;
        }
        if (!lfKeyDown && rtKeyDown)
        {
            m_currentMoveTarget = transform.localPosition;
            m_isNeedMove = false;

            horizontal = 1;
        }

        // The camera faces yaw 180, so screen-right points along world -x. Negating makes input
        // match the on-screen direction.
        horizontal *= -1;
        vertical *= -1;

        if (!m_isNeedMove && !m_isNeedRot)
        {
            if(zoom  > 0.1 ||
               zoom < -0.1)
            {
                // The wheel changes the requested pitch by 5 degrees per unit, clamped to the
                // low-high range. The Lerp fraction 3 * dt * 20 is 1 at 60 fps or slower, so the
                // step usually lands in one frame.
                float angle = Mathf.Clamp(m_currentCameraXAngle + zoom * 5.0f, CameraLowAngle.x, CameraHighAngle.x);
                angle = Mathf.Lerp(m_currentCameraXAngle, angle, m_Damping * Time.deltaTime * 20);

                transform.localRotation = Quaternion.Euler(angle, CameraHighAngle.y, CameraHighAngle.z);

                m_currentCameraXAngle = angle;

                Vector3 fixedPos = GetFixedCameraPos(m_currentCameraXAngle);
                // Only y and z come from the pitch; the current pan x is kept.
                fixedPos.x = transform.localPosition.x;
                transform.localPosition = fixedPos;
                isZooming = true;
            }
        }

        if (!m_isNeedMove && !m_isNeedRot && !isZooming)
        {
            // The target sits 10 units ahead and is chased at 3 * dt, so the pan speed is 30 units
            // per second, about 0.5 units per frame at 60 fps.
            float targetPosx = transform.localPosition.x + horizontal * 10f;

            float finalPosX = Mathf.Lerp(transform.localPosition.x, targetPosx, m_Damping * Time.deltaTime);

            float finalPosZ = transform.localPosition.z;

            transform.localPosition = new Vector3(finalPosX, transform.localPosition.y, finalPosZ);
        }


        if (m_isNeedMove)
        {
            if (m_followTarget != null)
            {
                Vector3 fixedPos = GetFixedCameraPos(m_currentCameraXAngle);
                fixedPos.x = m_followTarget.transform.position.x + CameraOffsetX;
                // Eases toward the target's x plus CameraOffsetX at the current pitch's height and
                // depth. Because this does not snap, the camera trails a moving target.
                transform.localPosition = Vector3.Lerp(transform.localPosition, fixedPos, m_Damping * Time.deltaTime);
            }
            else
            {
                // A fixed-point glide ends within 0.1 units; otherwise it would ease forever.
                if (Vector3.Distance(transform.localPosition, m_currentMoveTarget) < 0.1f)
                {
                    m_isNeedMove = false;
                }
                else
                {
                    transform.localPosition = Vector3.Lerp(transform.localPosition, m_currentMoveTarget, m_Damping * Time.deltaTime);
                }
            }
        }

        if (m_isNeedRot)
        {
            if (Mathf.Abs(m_currentCameraXAngle - m_targetRotAngleX) > TMath.Epsilon)
            {
                // The pitch rises at 2 * m_Damping = 6 degrees per second and is capped at the
                // target. A target below the current pitch is reached in one frame, because Min
                // takes the target at once.
                m_currentCameraXAngle += m_Damping * 2 * Time.deltaTime;
                m_currentCameraXAngle = Mathf.Min(m_targetRotAngleX, m_currentCameraXAngle);

                transform.localRotation = Quaternion.Euler(m_currentCameraXAngle, CameraHighAngle.y, CameraHighAngle.z);

                Vector3 fixedPos = GetFixedCameraPos(m_currentCameraXAngle);
                fixedPos.x = transform.position.x;
                transform.localPosition = fixedPos;
            }
            else
            {
                m_isNeedRot = false;
            }
            
        }
        FixPosition();
        
        
    }

    public void FixPosition()
    {
    }


    public void SetPosition(float x)
    {
        if (!m_canMoveLocked)
        {
            // The glide keeps the current pitch's height and depth and changes only x. Unlike
            // ForceMoveSetPosition, it does not add CameraOffsetX.
            m_currentMoveTarget = GetFixedCameraPos(m_currentCameraXAngle);
            m_currentMoveTarget.x = x;
            m_isNeedMove = true;
        }
    }

    public void ForceMoveSetPosition(float x)
    {
        m_currentMoveTarget = GetFixedCameraPos(m_currentCameraXAngle);
        m_currentMoveTarget.x = x + CameraOffsetX;
        HLog.Log("m_currentMoveTarget.x:" + m_currentMoveTarget);
        m_isNeedMove = true;
    }

    public void forcePosition(float x)
    {
        // Jumps immediately, keeping y and z and leaving any active glide in place.
        transform.localPosition = new Vector3(x + CameraOffsetX, transform.localPosition.y, transform.localPosition.z);
    }

	public void setLock()
	{
		m_canMoveLocked = true;
	}
    public void Unlock()
    {
        m_canMoveLocked = false;
    }

	public float GetPositionX()
	{
		// Returns the world x, while the movement code sets the local position.
		return transform.position.x;
	}

    void LateUpdate()
    {

    }

    public void ResetToOri()
    {
        transform.localPosition = oriPos;
    }

    public bool IsInView(GameObject tagObj)
    {
        Vector3 pointInScreen = Camera.mainCamera.WorldToScreenPoint(tagObj.transform.position);

        // Returns true only when the projected point lies strictly inside the screen on both axes.
        if(pointInScreen.x > 0 &&
            pointInScreen.y > 0 &&
            pointInScreen.x < Camera.mainCamera.GetScreenWidth() &&
            pointInScreen.y < Camera.mainCamera.GetScreenHeight())
        {
            return true;
        }

        return false;
    }
}
