/*
 * Moves this object's transform in a repeating loop around a center point, either along a
 * rectangle's edges or around a circle, in a chosen direction. The path is set up in Start. It is
 * set up again when the coroutine started by OnEnable ends its delay, which also sets the flag
 * that lets Update run. Each frame Update measures real elapsed time and setCurPoint moves the
 * position. On a rectangle, setPoint picks the axis and sign of the current edge, and changePoint
 * moves on to the next corner once it is reached. Speed is set so one lap takes m_duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//光带闪烁效果 按指定方向 沿着给定的mask框 进行快速转圈效果 
public partial class uiHalo : EventMonoBehavior
{
    public Vector2 m_padding = new Vector2(0f, 0f);      //中心点相对m_targetObj坐标的偏移
    public GameObject m_targetObj = null;       //光带闪给定的mask框
    public float m_depth = -30f;                //flash的深度因为是显示效果 ，所以放在最后面
    public GameObject m_MoveObj = null;         //光带闪烁的物体 此处为光带物体 一般为粒子效果
    public eMoveType m_MoveType;                //轨迹类型 矩形或圆形
    public float m_width = 10f;                 //圆角轨迹矩形宽
    public float m_height = 10f;                //圆角轨迹矩形高
    public float m_radius = 10f;                //球形轨迹半径
    public eDirectType m_Direct = eDirectType.eShunShiZhen;                 //轨迹方向 顺时针或逆时针
    public float m_duration = 2f;               //时间属性
    public float m_scale = 1f;

    public Vector2 m_PointCenter = Vector2.zero;    //中心点偏移量 和m_targetObj的坐标重合
    public float m_delayTime = 0f;              //光带开始光带闪烁的delay执行时间
    /// <summary>
    /// Rectangle: perimeter length per unit time; circle: radians per unit time.
    /// </summary>
    float m_speed = 1f;                         //update 中的总移动 基本速度   
    /// <summary>
    /// Corners in order: top-right, top-left, bottom-left, bottom-right around m_PointCenter.
    /// </summary>
    Vector2[] m_arrPoint = new Vector2[4] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero };
    Vector2 m_startPoint = Vector2.zero;
    Vector2 m_endPoint = Vector2.zero;
    Vector2 m_curPoint = Vector2.zero;
    float m_curTime = 0f;
    float m_length = 0f;        //矩形的周长
    float height2 = 0f;
    float width2 = 0f;
    int targetID;               //目标点的指定ID
    /// <summary>
    /// Current edge: 1 and -1 move along x toward larger or smaller values, 2 and -2 along y.
    /// </summary>
    int curXY = 1;
    float m_curRote = 0f;

    float curRealTime = 0f;

    bool m_bStart = false;
    // Use this for initialization
    void Start()
    {
        curRealTime = Time.realtimeSinceStartup;
        if (m_MoveType == eMoveType.eCube)
        {
            setObjPreCube(m_width, m_height, m_duration,m_scale);
        }
        else
        {
            setObjPreSphere(m_radius, m_duration);
        }

		TotemTools.SetMaterialRenderQueue(transform, 4000);
    }

    void OnEnable()
    {
        StartCoroutine(startHalo(m_delayTime));
    }

    IEnumerator startHalo(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        m_bStart = true;
        // Resetting the clock here stops the delay from counting as the first frame's elapsed
        // time.
        curRealTime = Time.realtimeSinceStartup;
        // This uses the target's localPosition, so the center lines up only when both objects
        // share the same parent space.
        if (m_MoveObj != null && m_targetObj != null && m_MoveObj.transform.parent != m_targetObj.transform)
        {
            m_PointCenter = new Vector2(m_targetObj.transform.localPosition.x + m_padding.x, m_targetObj.transform.localPosition.y + m_padding.y);
        }

        if (m_MoveType == eMoveType.eCube)
        {
            setObjPreCube(m_width, m_height, m_duration,m_scale);
        }
        else
        {
            setObjPreSphere(m_radius, m_duration);
        }
    }

    //方形快速转圈区域
    public void setObjPreCube(float width, float heigth, float duration,float scale)
    {
        m_scale = scale;
        // The stored size stays unscaled; the scale is applied to the frame below, so repeated
        // calls do not scale it again.
        m_width = width;
        m_height = heigth;
        m_duration = duration;
        // Example: width 10, height 10, scale 1, duration 2 gives length 40 and speed 20, so each
        // 10-unit side takes 0.5.
        m_length = (m_width + m_height) * 2f * scale;
        m_speed = m_length / m_duration;

        height2 = m_height * scale / 2f;
        width2 = m_width * scale / 2f;

        //顺时针运动
        m_arrPoint[0] = new Vector2(m_PointCenter.x + width2, m_PointCenter.y + height2);//右上
        m_arrPoint[1] = new Vector2(m_PointCenter.x - width2, m_PointCenter.y + height2);
        m_arrPoint[2] = new Vector2(m_PointCenter.x - width2, m_PointCenter.y - height2);
        m_arrPoint[3] = new Vector2(m_PointCenter.x + width2, m_PointCenter.y - height2);

        if (m_Direct == eDirectType.eShunShiZhen)
        {
            // From corner 0, clockwise heads to corner 3 (down the right edge) and
            // counter-clockwise to corner 1 (left along the top).
            targetID = 3;
        }
        else
        {
            targetID = 1;
        }

        setPoint(m_arrPoint[0], m_arrPoint[targetID]);
    }
    //范围球形快速转圈范围
    public void setObjPreSphere(float radus, float duration)
    {
        m_radius = radus;
        m_duration = duration;
        m_speed = Mathf.PI * 2f / duration;//总时间开始转圈

        // Start and end are the same point, right of the center at angle zero; the circle path
        // never reads the end.
        setPoint(new Vector2(m_PointCenter.x + radus, m_PointCenter.y), new Vector2(m_PointCenter.x + radus, m_PointCenter.y));

    }

    //设置开始点到终止点的坐标
    void setPoint(Vector2 from, Vector2 to)
    {
        m_curPoint = from;
        m_startPoint = from;
        m_endPoint = to;

        if (m_MoveType == eMoveType.eCube)
        {
            float vValue = Mathf.Abs(m_startPoint.x - m_endPoint.x);
            float hValue = Mathf.Abs(m_startPoint.y - m_endPoint.y);

            if (vValue >= hValue)
            {
                curXY = 1;
            }
            else
            {
                curXY = 2;
            }

            if (curXY == 1)
            {
                // A zero or tiny difference counts as moving toward larger values, so a
                // zero-length edge gets the positive sign.
                if (m_startPoint.x - m_endPoint.x <= float.Epsilon)
                {
                    curXY = 1;
                }
                else
                {
                    curXY = -1;
                }
            }
            else
            {
                if (m_startPoint.y - m_endPoint.y <= float.Epsilon)
                {
                    curXY = 2;
                }
                else
                {
                    curXY = -2;
                }
            }

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!m_bStart)
        {
            return;
        }

        // realtimeSinceStartup ignores Time.timeScale, so the halo keeps moving while game time is
        // paused or slowed.
        float delayTime = Time.realtimeSinceStartup - curRealTime;
        curRealTime = Time.realtimeSinceStartup;
        float oldTime = m_curTime;
        m_curTime += delayTime;

        //当前的m_curTime转圈周期结束了 每次执行转圈动作时执行 
        if (oldTime < m_duration && m_curTime >= m_duration)
        {
            m_curTime = 0f;
            m_curRote = 0f;
        }
        setCurPoint(delayTime);
    }

    //设置当前坐标
    private void setCurPoint(float deltaTime)
    {
        float timeAddSpeed = m_speed * m_curTime;

        //矩形的轨迹
        if (m_MoveType == eMoveType.eCube)
        {
            if (curXY == 1)
            {
                // A step can pass the corner. changePoint then restarts from the exact corner, so
                // the overshoot is dropped, not carried to the next edge.
                m_curPoint = new Vector2(m_curPoint.x + m_speed * deltaTime, m_curPoint.y);
                if (m_curPoint.x >= m_endPoint.x)
                {
                    changePoint();
                }
            }
            else if (curXY == -1)
            {
                m_curPoint = new Vector2(m_curPoint.x - m_speed * deltaTime, m_curPoint.y);
                if (m_curPoint.x <= m_endPoint.x)
                {
                    changePoint();
                }
            }
            else if (curXY == 2)
            {
                m_curPoint = new Vector2(m_curPoint.x, m_curPoint.y + m_speed * deltaTime);
                if (m_curPoint.y >= m_endPoint.y)
                {
                    changePoint();
                }
            }
            else if (curXY == -2)
            {
                m_curPoint = new Vector2(m_curPoint.x, m_curPoint.y - m_speed * deltaTime);
                if (m_curPoint.y <= m_endPoint.y)
                {
                    changePoint();
                }
            }

        }
        else//圆形的轨迹
        {
            m_curRote += m_speed * deltaTime;
            if (m_Direct == eDirectType.eShunShiZhen)
            {
                // Clockwise passes the angle measured back from a full turn; counter-clockwise
                // passes the angle itself.
                PointCharge(ref m_curPoint, (Mathf.PI * 2f - m_curRote));
            }
            else
            {
                PointCharge(ref m_curPoint, m_curRote);
            }
        }
        transform.localPosition = new Vector3(m_curPoint.x, m_curPoint.y, m_depth);
    }


    //变换点的坐标用于进行矩形的转圈轨迹
    void changePoint()
    {
        if (m_MoveType == eMoveType.eCube)
        {
            if (m_Direct == eDirectType.eShunShiZhen)
            {
                // Clockwise walks targets 3, 2, 1, 0 and wraps to 3; counter-clockwise walks 1, 2,
                // 3, 0 and wraps to 1.
                targetID = targetID - 1;
                if (targetID < 0)
                {
                    targetID = 3;
                }
            }
            else
            {
                targetID = targetID + 1;
                if (targetID > 3)
                {
                    targetID = 0;
                }
            }
            // The reached corner becomes the next start, continuing the loop around the rectangle.
            setPoint(m_endPoint, m_arrPoint[targetID]);
        }
    }
}
