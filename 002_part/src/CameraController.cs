/*
 * Drives a side-scrolling battle camera along its local x axis. Each Update reads mouse drags, the
 * A, D, H and Space keys and the scroll wheel, and turns them into an immediate position change or
 * a target for eased movement. FixPosition then clamps x between the headquarters or the grid
 * edges. Flags that Update and the public methods share (IsNeedMove, m_isNeedRot, m_isChangeTrack,
 * m_isDraging) keep one pending motion from fighting another. Other code steers the camera through
 * SetPosition, ForceMoveSetPosition, FollowTarget, Locked and pushHotPoint; queued hot points are
 * reached with Space, and LateUpdate trims the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Camera-Control/Focus")]
public class CameraController : MonoBehaviour {

  public enum CameraEffect
  {
    ceShake = 0,
    ceUnknown = -1
  }

  // UI镜头响应.

  float m_lastCameraXAngle = 0f;


  /// <summary>
  /// GetFixedCameraPos returns this stored position whatever angle it is given, so the height and
  /// depth of every computed target come from the first m_shapeArr entry. Static fields are
  /// initialized before any instance, so reading m_shapeArr here is valid.
  /// </summary>
  private Vector3 m_lastCamerFixedPos = m_shapeArr[0];

  public float m_Damping = 3.0f;

  /// <summary>
  /// Starts at the low bound. The setter clamps to the first and last m_RotationArr entries, so
  /// with the table as given every write ends at 25.
  /// </summary>
  float m_currentCameraXAngle = CameraLowAngle;
  public float currentCameraXAngle
  {
    get
    {
      return m_currentCameraXAngle;
    }
    set
    {
      m_currentCameraXAngle = Mathf.Clamp(value, m_RotationArr[0], m_RotationArr[m_RotationArr.Length - 1]);
    }
  }

  // 镜头移动的时候animation播放相关的逻辑
  bool m_isPlayMoveAni = false;

  /// <summary>
  /// Pixels of mouse travel per unit of drag movement. Start scales it up on screens wider than
  /// 1024 using integer math.
  /// </summary>
  int m_factor = 2;
  Vector2 m_ForwardNear;  // 以越近、缩的越大、速度也越慢
  Vector2 m_ForwardFar;   // 以越近、缩的越大、速度也越慢

  int m_triggerZoneWidth = 70;
  int m_triggerOutScreenZoneWidth = 150;
  int m_KuangZoneWidth = 235;

  Vector3 m_oriPostion;
  Vector3 m_oriForward;
  Vector3 m_currentMoveTarget;
  /// <summary>
  /// Angle that Update raises currentCameraXAngle toward while m_isNeedRot is set; DoMoveUpAnim
  /// fills it.
  /// </summary>
  float m_targetRotAngleX;

  float tempZoom;
  float tempX;

  // 位置相关
  bool m_isNeedMove = false;
  bool m_isNeedRot = false;
  public bool IsNeedMove
  {
    get
    {
      return m_isNeedMove;
    }
    set
    {
      m_isNeedMove = value;
    }
  }


  /// <summary>
  /// While true, drag, keyboard and scroll input are ignored, an ongoing drag is ended and
  /// SetPosition does nothing. ForceMoveSetPosition and forcePosition still move the camera.
  /// </summary>
  bool m_canMoveLocked = false;
  public bool Locked
  {
    set
    {
      m_canMoveLocked = value;
    }
    get
    {
      return m_canMoveLocked;
    }
  }
  /// <summary>
  /// Upper bound on queued hot points. LateUpdate drops the oldest entries beyond it once per
  /// frame.
  /// </summary>
  public int m_MaxHotPoint = 5;
  Vector3 m_latestHotPoint;
  Queue<Vector3> m_HotPointQueue = new Queue<Vector3>();
  /// <summary>
  /// Starts locked, so the scroll wheel has no effect on the angle until another component clears
  /// it.
  /// </summary>
  bool m_scrollLocked = true;
  public bool ScrollLocked
  {
    set
    {
      m_scrollLocked = value;
    }
    get
    {
      return m_scrollLocked;
    }
  }
  bool m_isDraging = false; //判断是否在拖拉中
  bool m_isChangeTrack = false;

  Vector3 m_parentNextPos = Vector3.zero;

  /// <summary>
  /// Set by the first drag that moves the camera or by any ForceMoveSetPosition call. Once it is
  /// true, Update stops easing toward the headquarters' first soldier.
  /// </summary>
  public bool m_haveDrag = false;
  public Vector3 oriPos
  {
    set
    {
      m_oriPostion = value;
    }
    get
    {
      return m_oriPostion;
    }
  }
  public Vector3 oriForward
  {
    set
    {
      m_oriForward = value;
    }
    get
    {
      return m_oriForward;
    }
  }

  GameObject m_followTarget;

  /// <summary>
  /// Assigning a target starts continuous easing toward it. Assigning null cancels any pending
  /// move, including one set by SetPosition. While a target is set, drags and keyboard input are
  /// ignored.
  /// </summary>
  public GameObject FollowTarget
  {
    set
    {
      m_followTarget = value;
      if (null != m_followTarget)
        IsNeedMove = true;
      else
        IsNeedMove = false;
    }
    get
    {
      return m_followTarget;
    }
  }

  public bool m_CameraAnimationPlaying;
  void Start()
  {
    m_CameraAnimationPlaying = false;
    // Example: at 2048 px wide, m_factor becomes 2*2048/1024 = 4, which halves the movement per
    // pixel. At 1500 px the integer result is 3000/1024 = 2, so any width below 1536 leaves it
    // unchanged.
    if (Screen.width > 1024)
    {
      m_factor = m_factor * Screen.width / 1024;
    }
    oriPos = transform.localPosition;

    // Chooses between two field-of-view values by player count; both statics hold 21.
    if (GameController.Instance.MaxPlayers == 4)
    {
      Camera.mainCamera.fieldOfView = fFOV_Big;
    }
    else
    {
      Camera.mainCamera.fieldOfView = fFOV_Small;
    }
  }

  public void InitBSpline()
  {
    // Resets the lane to 0. When there is a parent, it also sets HasParent, which the track-change
    // easing in Update requires, and records the parent's world position.
    CurrentTrack = 0;
    if (transform.parent != null)
    {
      HasParent = true;
      ParentInitPos = transform.parent.transform.position;
    }
  }

  /// <summary>
  /// Snaps the camera beside the local headquarters without easing: 40 units to its left for party
  /// 1 and to its right otherwise, at fixed height and depth. It is tilted 38 degrees in qualifying
  /// and 23 degrees otherwise. It does nothing until the headquarters is found.
  /// </summary>
  public void FixedToHomePos()
  {
    if (null == Self_head_quarter_controller)
    {
      return;
    }

    if (Self_head_quarter_controller.m_iParty == 1)
    {
      transform.localPosition = new Vector3(Self_head_quarter_controller.gameObject.transform.position.x - 40f, 31.73122f, 42.12415f);
    }
    else
    {
      transform.localPosition = new Vector3(Self_head_quarter_controller.gameObject.transform.position.x + 40f, 31.73122f, 42.12415f);
    }

    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
    {
      transform.localRotation = Quaternion.Euler(38f, 180f, 0f);
    }
    else
    {
      transform.localRotation = Quaternion.Euler(23f, 180f, 0f);
    }
  }

  public void DoMoveUpAnim(float lerpT)
  {
    // Ignored while a rotation is already running. lerpT is clamped to 0..1, so 0.5 aims halfway
    // between the low and high angles. Update then raises the angle until it reaches that target.
    if (!m_isNeedRot)
    {
      m_targetRotAngleX = Mathf.Lerp(CameraLowAngle, CameraHighAngle, Mathf.Clamp01(lerpT));
      m_isNeedRot = true;
    }
  }

  public void MoveToHome()
  {
    HLog.Log("m_iParty:" + GameController.Instance.GetLocalPlayer().m_iParty + "m_iSeat:" + GameController.Instance.GetLocalPlayer().Seat);
    // The target keeps the fixed height and depth but takes the headquarters' x plus
    // CameraOffsetX; Update eases toward it.
    m_currentMoveTarget = GetFixedCameraPos(currentCameraXAngle);
    m_currentMoveTarget.x = Self_head_quarter_controller.transform.position.x + CameraOffsetX;
    IsNeedMove = true;
  }

  public void ShowMoveIcon(bool isLeft)
  {
    if (!m_isPlayMoveAni && !GameController.Instance.isEditorGame)
    {
      m_isPlayMoveAni = true;
    }
  }

  public void HideMoveIcon()
  {
    if (m_isPlayMoveAni && !GameController.Instance.isEditorGame)
    {
      m_isPlayMoveAni = false;
    }
  }

  bool m_effectLocked = false;

  void Update()
  {

    // Nothing below runs in qualifying mode, during camera animations or while timeScale is near
    // zero. This includes the boundary clamp at the end.
    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
      return;
    if (m_CameraAnimationPlaying == true)
      return;

    if (Time.timeScale < TMath.Epsilon)
      return;
    Vector3 mouseVec;

    float inputX = 0;
    float inputY = 0;

    float zoom = 0;

    bool getMouseButton = false;
    bool getMouseButtonUp = false;
    bool getKey = false;
    bool getKeyUp = false;
    bool getKeyUp1 = false;
    bool getKeyDown = false;
    bool getKeyDown2 = false;
    bool moveToHeadquarter = false;
    mouseVec = Input.mousePosition;
    // Presses in the bottom 100 px or top 130 px of the screen count as a released button, so
    // those strips never start or continue a drag.
    if (mouseVec.y > 100 && mouseVec.y < Screen.height - 130)
    {
      getMouseButton = GInput.Instance.GetMouseButton(0);
      getMouseButtonUp = !getMouseButton;
    }
    else
    {
      getMouseButton = false;
      getMouseButtonUp = true;
    }
    // A drag starts only when the camera is unlocked, has no follow target and is not changing
    // track. Otherwise the press is discarded for the rest of this frame.
    if (getMouseButton && !m_isDraging && !m_isChangeTrack)
    {    //鼠标在拖拉中
      if (!m_canMoveLocked && null == m_followTarget)
      {
        m_isDraging = true;
        m_startDragPos = new Vector2(mouseVec.x, transform.position.x);
        m_startDragPosY = new Vector2(mouseVec.y, transform.position.y);
        IsNeedMove = false;
      }
      else
        getMouseButton = false;
    }
    else if (getMouseButtonUp && m_isDraging)
    {  //鼠标停止拖拉
      m_isDraging = false;
    }
    else if (m_canMoveLocked && m_isDraging)
    {
      m_isDraging = false;
    }


    if (!m_canMoveLocked && null == m_followTarget && !m_isChangeTrack)
    {
      inputX = Input.GetAxisRaw("Horizontal");
      inputY = Input.GetAxisRaw("Vertical");

      if (!m_scrollLocked)
        zoom = Input.GetAxisRaw("Mouse ScrollWheel");

      // Keyboard shortcuts are read only in editor games or when the UI does not skip keyboard
      // input. Otherwise the axis values are zeroed.
      if (GameController.Instance.isEditorGame == true || uiAttachment.Instance.bSkipKeyBoardInputInGame == false)
      {
        getKeyDown = GInput.Instance.GetKeyDown(KeyCode.Space);
        getKey = GInput.Instance.GetKey(KeyCode.A);
        getKeyDown2 = GInput.Instance.GetKey(KeyCode.D);
        getKeyUp = GInput.Instance.GetKeyUp(KeyCode.W);
        getKeyUp1 = GInput.Instance.GetKeyUp(KeyCode.S);
        moveToHeadquarter = Input.GetKeyDown(KeyCode.H);
        if (getKeyUp)
          Debug.Log("keyWUp:" + getKeyUp);
      }
      else
      {
        inputX = 0f;
        inputY = 0f;
      }
      if (getMouseButton && !m_isDraging)
      {    //鼠标在拖拉中
        m_isDraging = true;
        m_startDragPos = new Vector2(mouseVec.x, transform.position.x);
        m_startDragPosY = new Vector2(mouseVec.y, transform.position.y);
        IsNeedMove = false;
      }
      else if (getMouseButtonUp && m_isDraging)
      {  //鼠标停止拖拉
        m_isDraging = false;
      }

      mouseVec = Input.mousePosition;
    }
    else
    {
      HideMoveIcon();
    }

    // H cancels any pending move and retargets to the headquarters through MoveToHome.
    if (moveToHeadquarter)
    {
      m_currentMoveTarget = transform.localPosition;

      IsNeedMove = false;

      MoveToHome();
    }

    // Holding exactly one of A or D cancels the pending move; holding both does neither.
    if (getKey && !getKeyDown2)
    {
      m_currentMoveTarget = transform.localPosition;

      IsNeedMove = false;
      inputX = -1f;
    }

    if (getKey == false && getKeyDown2)
    {
      m_currentMoveTarget = transform.localPosition;

      IsNeedMove = false;
      inputX = 1f;
    }
    inputX *= -1;
    inputY *= -1;
    FightHUD hud = uiAttachment.Instance.getFightHUD();

    // The drag branch runs whenever a FightHUD exists. The Space hot-point jump and the scroll
    // zoom below are reached only when getFightHUD returns null.
    if (hud != null)
    {
      if (m_isDraging && hud.OnJineng != true)
      {

        // Ratio of vertical to horizontal mouse travel since the drag began. Only mostly
        // horizontal drags (ratio below 1) move the camera, and none do while m_JuQingMode is
        // yes_JuQing.
        float changeXPer = Mathf.Abs((mouseVec.y - m_startDragPosY.x) / (mouseVec.x - m_startDragPos.x));
        if (mouseVec.x != m_startDragPos.x && mouseVec.y != m_startDragPosY.x && GameController.Instance.m_JuQingMode != JuQingMode.yes_JuQing && changeXPer < 1)
        {
          // Position is computed from the drag start, not frame by frame. Example: with m_factor
          // 2, a 200 px rightward drag gives moveX 100, and the new x is start x + 100 * 0.08 =
          // start x + 8.
          float moveX = (mouseVec.x - m_startDragPos.x) / m_factor;
          float moveY = m_startDragPos.y + (moveX) * m_fDragSpeed;
          float tempZ = transform.localPosition.z;
          transform.localPosition = new Vector3(moveY, transform.localPosition.y, tempZ);
          // A drag during tutorial step 1300 completes that step.
          if (TutorialManager.Instance.IsDoingTutorial && TutorialManager.Instance.CurrentStep.StepID == 1300) { TutorialManager.Instance.FinshCurrentStep(); }
          m_haveDrag = true;
        }
      }
    }
    else if (getKeyDown)
    {
      if (null != Self_head_quarter_controller)
      {

        // When soldiers exist, Space jumps to the oldest queued hot point, or to the front
        // soldier's x if the queue is empty. Height and depth come from GetFixedCameraPos in both
        // cases.
        if (m_HotPointQueue.Count > 0 && Self_head_quarter_controller.Soldiers.Count > 0)
        {
          Vector3 hotPos = m_HotPointQueue.Dequeue();
          IsNeedMove = true;
          m_currentMoveTarget = GetFixedCameraPos(currentCameraXAngle);
          m_currentMoveTarget.x = hotPos.x;
        }
        else
        {
          IsNeedMove = true;
          m_currentMoveTarget = GetFixedCameraPos(currentCameraXAngle);
          m_currentMoveTarget.x = Self_head_quarter_controller.GetInFrontSoldierPosX();
        }
      }
      else
      {
        if (m_HotPointQueue.Count > 0)
        {
          Vector3 hotPos = m_HotPointQueue.Dequeue();
          IsNeedMove = true;
          m_currentMoveTarget = GetFixedCameraPos(currentCameraXAngle);
          m_currentMoveTarget.x = hotPos.x;
        }
      }
    }
    else
    {
      // Scroll tilts the camera only when no move, rotation or track change is pending and the
      // wheel moved more than 0.1. The angle is clamped to the low and high bounds, then eased
      // with factor m_Damping*dt*20. For example, 3*0.02*20 = 1.2, and Lerp clamps that to 1,
      // landing directly on the clamped value.
      if (!IsNeedMove && !m_isChangeTrack && !m_isNeedRot &&
        (zoom > 0.1 || zoom < -0.1))
      {
        float currentZoomAngle = Mathf.Clamp(currentCameraXAngle + zoom * 5.0f, CameraLowAngle, CameraHighAngle);

        currentZoomAngle = Mathf.Lerp(currentCameraXAngle, currentZoomAngle, m_Damping * Time.deltaTime * 20);

        transform.localRotation = Quaternion.Euler(currentZoomAngle, 180, 0);
        currentCameraXAngle = currentZoomAngle;

        Vector3 targetPos = GetFixedCameraPos(currentCameraXAngle);

        targetPos.x = transform.localPosition.x;

        transform.localPosition = targetPos;
      }
    }

    // Until the player drags, the camera eases toward the headquarters' first soldier in one
    // direction only: leftward for party 0, and rightward or in place for party 1. It is skipped
    // when FirstSoldierPos is exactly zero.
    if (!m_haveDrag && null != Self_head_quarter_controller && Self_head_quarter_controller.FirstSoldierPos != Vector3.zero)
    {
      Vector3 firstTarget = Self_head_quarter_controller.FirstSoldierPos;
      firstTarget.y = transform.localPosition.y;
      firstTarget.z = transform.localPosition.z;

      if (firstTarget.x < transform.localPosition.x)
      {
        if (Self_head_quarter_controller.m_iParty == 0)
        {
          firstTarget.x = Mathf.Lerp(transform.localPosition.x, firstTarget.x, m_Damping * Time.deltaTime);

          transform.localPosition = firstTarget;
        }
      }
      else if (Self_head_quarter_controller.m_iParty == 1)
      {
        firstTarget.x = Mathf.Lerp(transform.localPosition.x, firstTarget.x, m_Damping * Time.deltaTime);

        transform.localPosition = firstTarget;
      }
    }

    // Following a target never finishes on its own; it eases every frame until FollowTarget is
    // cleared. A plain target stops once within 0.1 units. Each Lerp covers m_Damping*dt of the
    // remaining gap, for example 3*0.02 = 6% per frame at 50 fps.
    if (IsNeedMove)
    {
      if (null != m_followTarget)
      {

        Vector3 targetPos = GetFixedCameraPos(currentCameraXAngle);
        targetPos.x = m_followTarget.transform.position.x + CameraOffsetX;
        transform.localPosition = Vector3.Lerp(transform.localPosition,
          targetPos,
          m_Damping * Time.deltaTime);
      }
      else
      {
        if (Vector3.Distance(transform.localPosition, m_currentMoveTarget) < 0.1f)
        {
          IsNeedMove = false;
        }
        else
        {
          transform.localPosition = Vector3.Lerp(transform.localPosition,
            m_currentMoveTarget,
            m_Damping * Time.deltaTime);
        }
      }
    }

    if (m_isNeedRot)
    {
      // Rotation only increases the angle, by m_Damping*2 degrees per second, capped at the
      // target. A target below the current angle is snapped to at once by Min, and the next frame
      // ends the rotation.
      if (Mathf.Abs(currentCameraXAngle - m_targetRotAngleX) > TMath.Epsilon)
      {
        currentCameraXAngle += m_Damping * 2.0f * Time.deltaTime;
        currentCameraXAngle = Mathf.Min(m_targetRotAngleX, currentCameraXAngle);
        transform.localRotation = Quaternion.Euler(currentCameraXAngle, 180, 0);
        Vector3 tg = GetFixedCameraPos(currentCameraXAngle);
        // x is copied from the world position into the local position, so the camera keeps its
        // horizontal place while height and depth are reset.
        tg.x = transform.position.x;
        transform.localPosition = tg;
      }
      else
      {
        m_isNeedRot = false;
      }
    }


    // Moves the parent, not the camera, toward m_parentNextPos, and clears the flag within 0.1
    // units. Drags, keys and scroll stay blocked until then.
    if (m_isChangeTrack && HasParent == true)
    {
      transform.parent.transform.position = Vector3.Lerp(transform.parent.transform.position,
        m_parentNextPos,
        m_Damping * Time.deltaTime);

      if (Vector3.Distance(transform.parent.transform.position, m_parentNextPos) < 0.1f)
      {
        m_isChangeTrack = false;
      }
    }

    // Runs last so every move above, drags included, is clamped within the same frame.
    FixPosition();  //镜头fix
  }


  /// <summary>
  /// Skipped until the grid exists and reports IsInitOK. The bounds default to 15 units inside the
  /// grid edges. If headquarters exist, party 0's first one sets the right bound and party 1's the
  /// left. Leaving the bounds cancels a pending plain move, so a target outside them stops pulling
  /// the camera.
  /// </summary>
  public void FixPosition()
  {
    if (null == GirdManager.Mgr)
    {
      return;
    }

    if (false == GirdManager.Mgr.IsInitOK)
    {
      return;
    }

    Vector3 tmp = transform.localPosition;
    bool isOutOfBoundry = false;

    float LimitLeft = GirdManager.Mgr.Min_X + 15;
    float LimitRight = GirdManager.Mgr.Max_X - 15;

    // 有基地塔的话 LimitRight 就为基地塔的位置
    List<HeadquarterController> hcList = GameController.Instance.GetHeaderquarters(0);
    if (hcList != null && hcList.Count > 0)
    {
      LimitRight = hcList[0].transform.position.x;
    }

    List<HeadquarterController> hcList2 = GameController.Instance.GetHeaderquarters(1);
    if (hcList2 != null && hcList2.Count > 0)
    {
      LimitLeft = hcList2[0].transform.position.x;
    }

    if (tmp.x < LimitLeft)
    {
      tmp.x = LimitLeft;
      isOutOfBoundry = true;
    }

    if (tmp.x > LimitRight)
    {
      tmp.x = LimitRight;
      isOutOfBoundry = true;
    }

    transform.localPosition = tmp;

    if (isOutOfBoundry == true && null == m_followTarget)
    {
      IsNeedMove = false;
    }
  }

  /// <summary>
  /// Eases to x at the current height and depth; it is ignored when locked or in qualifying. Unlike
  /// ForceMoveSetPosition, it neither adds CameraOffsetX nor stops the first-soldier easing.
  /// </summary>
  public void SetPosition(float x)
  {
    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
    {
      return;
    }

    if (!m_canMoveLocked)
    {
      m_currentMoveTarget = transform.localPosition;
      m_currentMoveTarget.x = x;
      IsNeedMove = true;
    }

  }

  /// <summary>
  /// Overrides the lock and stops iTween tweens on this object. It also sets m_haveDrag so the
  /// first-soldier easing no longer competes with this move.
  /// </summary>
  public void ForceMoveSetPosition(float x)
  {
    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
    {
      return;
    }
    m_haveDrag = true;
    iTween.Stop(this.gameObject);
    m_currentMoveTarget = transform.localPosition;
    m_currentMoveTarget.x = x + CameraOffsetX;
    HLog.Log("CameraController ForceMoveSetPosition, m_currentMoveTarget.x: " + m_currentMoveTarget);
    IsNeedMove = true;
  }

  /// <summary>
  /// x is absolute, while y and z are offsets added to the current local position.
  /// </summary>
  public void ForceMoveSetPosition(float x, float y, float z)
  {
    if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Qualifying)
    {
      return;
    }
    m_haveDrag = true;
    iTween.Stop(this.gameObject);
    m_currentMoveTarget = transform.localPosition;
    m_currentMoveTarget.x = x + CameraOffsetX;
    m_currentMoveTarget.y += y;
    m_currentMoveTarget.z += z;
    HLog.Log("CameraController ForceMoveSetPosition, m_currentMoveTarget.x: " + m_currentMoveTarget);
    IsNeedMove = true;
  }

  /// <summary>
  /// Instant placement with no easing. Pending moves are not cancelled, so a set IsNeedMove can
  /// pull the camera away again.
  /// </summary>
  public void forcePosition(float x)
  {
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
    return transform.position.x;
  }

  /// <summary>
  /// Trimming runs after every Update, so points pushed within one frame can briefly exceed the
  /// cap. The oldest points are dropped first.
  /// </summary>
  void LateUpdate()
  {
    while (m_HotPointQueue.Count > m_MaxHotPoint)
    {
      m_HotPointQueue.Dequeue();
    }
  }
  /*
   * param: hotPos vector3
   * func: 传入的点，不能相对于上一个点移动太少
   */
  public void pushHotPoint(Vector3 hotPos)
  {
    // Points within 0.1 units of the last accepted point are dropped. m_latestHotPoint starts at
    // zero, so a first point within 0.1 of the origin is dropped too.
    if (Vector3.Distance(m_latestHotPoint, hotPos) < 0.1f)
    {
      return;
    }
    m_latestHotPoint = hotPos;
    m_HotPointQueue.Enqueue(hotPos);
  }

  public void DoEffect(CameraEffect effectType)
  {
    // Returns at once while the lock set by OnEffectStart is held.
    if (m_effectLocked)
      return;

    switch (effectType)
    {
      case CameraEffect.ceShake:
        break;
    }
  }

  /// <summary>
  /// OnEffectStart and OnEffectComplete bracket an effect by setting and clearing the lock that
  /// DoEffect checks.
  /// </summary>
  [System.Reflection.ObfuscationAttribute(Exclude = true)]
  public void OnEffectStart()
  {
    m_effectLocked = true;
  }

  [System.Reflection.ObfuscationAttribute(Exclude = true)]
  public void OnEffectComplete()
  {
    m_effectLocked = false;
  }


  public bool IsInView(GameObject tagObj)
  {
    // True only when the object's screen point lies strictly inside the screen rectangle; only its
    // x and y are tested.
    Vector3 posOnScreen = Camera.mainCamera.WorldToScreenPoint(tagObj.transform.position);
    if (
         posOnScreen.x > 0 && posOnScreen.y > 0 &&
         posOnScreen.x < Camera.mainCamera.GetScreenWidth() && posOnScreen.y < Camera.mainCamera.GetScreenHeight())
    {
      return true;
    }

    return false;
  }

  //实际中不拖拉的最佳速度
  Vector2 m_startDragPos = new Vector2(0, 0);
  Vector2 m_startDragPosY = new Vector2(0, 0);
  float m_fDragSpeed = 0.08f;
  #region Camera Move up

  #region AutoLerp to TargetPos.
  static Vector3[] m_shapeArr = new Vector3[] {
    new Vector3(0, 34.33858f, 35.74451f),
    new Vector3(0, 34.33858f, 35.74451f),
    new Vector3(0, 34.33858f, 35.74451f),
    new Vector3(0, 34.33858f, 35.74451f),
    new Vector3(0, 34.33858f, 35.74451f),
  };

  static float[] m_RotationArr = new float[] {
    25f,
    25f,
    25f,
    25f,
    25f,
  };

  public int CurrentTrack { set; get; }   // lane id

  /// <summary>
  /// These read m_shapeArr and m_RotationArr, which are filled first because static initializers
  /// run in textual order; moving these lines above the arrays would index null. With the tables as
  /// given, the low and high angles are both 25.
  /// </summary>
  static Vector3 CameraLowPos = m_shapeArr[0];
  static float CameraLowAngle = m_RotationArr[0];

  static Vector3 CameraHighPos = m_shapeArr[m_shapeArr.Length - 1];
  static float CameraHighAngle = m_RotationArr[m_RotationArr.Length - 1];

  static int fFOV_Small = 21;
  static int fFOV_Big = 21;

  #endregion

  public static float CamerOriAngle = 25.066f;

  static float CameraOffsetX = 0f;

  #endregion


  HeadquarterController m_self_head_quarter_controller;
  HeadquarterController Self_head_quarter_controller
  {
    get
    {
      if (null == m_self_head_quarter_controller)
      {
        // Looked up from the local player's party and seat and then cached. While the lookup
        // returns null, it is retried on each access.
        m_self_head_quarter_controller = GameController.Instance.GetHeaderquarter(GameController.Instance.GetLocalPlayer().Party, GameController.Instance.GetLocalPlayer().Seat);
      }
      return m_self_head_quarter_controller;
    }
  }
  #region Parent Controll part. 主要用于和关卡游戏相关
  public bool HasParent { get; set; }

  public Vector3 ParentInitPos { get; set; }
  public Vector3 ParentDeltaPos { get; set; }

  public Vector3 GetFixedCameraPos(float currentAngle)
  {

    // The angle is not used. Vector3 is a struct, so callers that change the returned x do not
    // alter the stored value.
    return m_lastCamerFixedPos;

  }

  public float GetFixedCameraHeight(float currentAngle)
  {
    // Finds the first table angle above currentAngle and interpolates the height between it and
    // its predecessor. The divisor is positive because the predecessor is not above currentAngle.
    // With every entry at 25, an angle of 20 gives index 0 and the first height, and 25 passes all
    // entries and returns the last height.
    int iIndex = 0;

    foreach (float angle in m_RotationArr)
    {
      if (angle > currentAngle)
      {
        //found.
        break;
      }
      iIndex++;
    }

    if (iIndex == 0)
      return m_shapeArr[0].y;

    if (iIndex >= m_RotationArr.Length)
      return m_shapeArr[m_shapeArr.Length - 1].y;

    return Mathf.Lerp(m_shapeArr[iIndex - 1].y,
              m_shapeArr[iIndex].y,
              (currentAngle - m_RotationArr[iIndex - 1]) / (m_RotationArr[iIndex] - m_RotationArr[iIndex - 1]));
  }

  #endregion
}
