using UnityEngine;

/// <summary>
/// A soldier's movement state: where it walks (direction, target point, whether it moves or turns)
/// and the walking and falling numbers soldierController steps it with.
/// </summary>
public class SoliderMovement
{
    public float walkSpeed = 1.0f;              //行走速度 (由属性的移动速度设置)
    public float speed = 0.0f;                  //当前速度
    public float gravity = 20.0f;               //重力加速度
    public float maxFallSpeed = 20.0f;          //最大下落速度
    public float rotationSmoothing = 10.0f;     //转身平滑
    public float inAirControlAcceleration = 1.0f;

    public Vector3 direction = Vector3.zero;    //移动方向
    public Vector3 target = Vector3.zero;       //当前路点
    public Vector3 inAirVelocity = Vector3.zero;
    public float verticalSpeed = 0.0f;
    public float hangTime = 0.0f;               //在空中的时间

    public bool isMoving = false;
    public bool isRoting = false;
    public GameObject attackTargetObj = null;   //攻击目标
}
