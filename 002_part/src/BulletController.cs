/*
 * Flies a projectile from an owner toward a target, then works out hit, critical, damage, buffs,
 * traps and healing when its flight timer runs out, and adds the outcome to a per-owner, per-skill
 * statistics item. TStart reads the owner's SoldierController stats, turns the grid distance into
 * a flight time and, for the arc mode, an initial vertical speed. Update then moves the transform
 * each frame along either a ballistic arc or a straight line. Separately, TFixedUpdate counts
 * m_flyTime down in fixed steps and, once it drops below zero, calls OnFlyEnd and destroys the
 * object. The target and the effect object are expected to be set before TStart, which reads both.
 * Bullets with IsForView skip every combat read and only show the end effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game logic runs in TFixedUpdate, gated by base.TryFixedUpdate, while the visible movement runs
/// in Unity's Update and halts whenever FixedUpdateLimitBehaviour.Paused is set, so the two timers
/// advance independently.
/// </summary>
internal class BulletController : FixedUpdateLimitBehaviour
{
    /// <summary>
    /// The owner's SoldierController supplies party, seat, ID, power and hit and critical rates in
    /// TStart; a non-view bullet whose owner lacks that component destroys itself there.
    /// </summary>
    public UnityEngine.GameObject m_Owner;

    /// <summary>
    /// Holds either a soldier or a headquarters; every resolution path branches on whether a
    /// SoldierController component is present and otherwise looks for a HeadquarterController.
    /// </summary>
    private UnityEngine.GameObject m_Target;

    /// <summary>
    /// Aim point. In line mode TFixedUpdate refreshes it each tick to the target position plus
    /// m_deltaVect; in arc mode TStart fixes it once to the grid cross-line position of the target.
    /// </summary>
    private Vector3 m_LastTargetPosition = Vector3.zero;

    private int m_iOwnerID;

    /// <summary>
    /// Template read for attack_type, AMParams, Range, Effects, TypeHost, TargetObject and skill_id
    /// throughout flight and resolution.
    /// </summary>
    private SoldierSkillTemplate m_Jn;

    /// <summary>
    /// Grid cell of the target captured in TStart in arc mode; it is the centre of the splash
    /// search in OnFlyEndUsingDandaoDanTi.
    /// </summary>
    private Point m_TargetPoint = new Point(0, 0);

    /// <summary>
    /// Used both to derive the line-mode flight time in TStart and as the per-second step length in
    /// UpdateUsingLine.
    /// </summary>
    private int m_Speed;

    /// <summary>
    /// Added to the fixed part of the damage on every resolved hit, for soldiers and headquarters
    /// alike.
    /// </summary>
    private float m_BuffAddGudingzhi;

    /// <summary>
    /// Chooses arc movement and arc resolution when true, and straight-line movement and
    /// OnFlyEndUsingLine when false.
    /// </summary>
    public bool m_isUsingDandao;

    private Vector3 m_OriPosition = Vector3.zero;

    /// <summary>
    /// Initial vertical speed solved in TStart so that the arc meets the target height after the
    /// horizontal travel time.
    /// </summary>
    private float m_yV0;

    /// <summary>
    /// Seconds since movement began, summed by Update and used as the time variable in the arc
    /// formula.
    /// </summary>
    private float m_t;

    /// <summary>
    /// Party and seat stay at -1 until TStart copies them from the owner; view bullets keep -1.
    /// </summary>
    private int m_iParty = -1;

    private int m_iSeat = -1;

    /// <summary>
    /// One unit straight up, added to the target position in line mode so the bullet aims above the
    /// target's pivot.
    /// </summary>
    private Vector3 m_deltaVect = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Milliseconds left on the logic timer, decremented in fixed steps; going below zero triggers
    /// OnFlyEnd.
    /// </summary>
    public int m_flyTime = 40;

    /// <summary>
    /// Milliseconds left for visible movement, decremented by real frame time in Update; it starts
    /// equal to m_flyTime.
    /// </summary>
    public float m_ViewFlyTime = 40f;

    /// <summary>
    /// Horizontal speed of the arc, used for both the arc flight time and the horizontal
    /// displacement per second.
    /// </summary>
    public float m_hV0 = 10f;

    private float m_G = 9f;

    private Vector3 m_Dir = Vector3.zero;

    /// <summary>
    /// Owner hit rate from GameConf scaled by the owner's selfMingzhonglv; each roll subtracts the
    /// target's dodge first.
    /// </summary>
    private int m_MingzhongRandom;

    private int m_BaojiRandom;

    /// <summary>
    /// End effect shown in OnFlyEnd only when it is greater than zero and the bullet has not been
    /// disposed by a miss.
    /// </summary>
    private int m_onEndEffectID = -1;

    /// <summary>
    /// World position of the effect object when it was attached; Update pins the bullet here until
    /// TStart runs, and the arc starts here.
    /// </summary>
    public Vector3 m_vecInitTransPos = default(Vector3);

    private UnityEngine.GameObject m_efObject;

    private AttackType m_gongjileixing;

    private Transform m_Transform;

    /// <summary>
    /// Set on self-destruction or on a miss; it stops TFixedUpdate and suppresses the end effect.
    /// </summary>
    private bool m_isDisposed;

    /// <summary>
    /// Owner controller cached in TStart; it receives life steal and the miss status, and it is
    /// passed to buffs and traps.
    /// </summary>
    private SoldierController m_tempmysc;

    /// <summary>
    /// Base power from GeneralAttackTrack.CalculatePower for the template's attack type; critical
    /// hits double it and non-normal attack hosts zero it.
    /// </summary>
    private float m_fAttackValue;

    /// <summary>
    /// Owner's maximum HP, passed to the tizhi healing helpers instead of the target's value.
    /// </summary>
    private int m_MaxHP = 0;

    private AttackType m_Gjlx;

    /// <summary>
    /// Until TStart sets this, both movement methods only hold the bullet at m_vecInitTransPos.
    /// </summary>
    private bool m_bTStarted = false;

    private BulletController()
    {
    }

    /// <summary>
    /// Caches the transform on first access so later frames skip the component lookup.
    /// </summary>
    public Transform myTransform
    {
        get
        {
            if (this.m_Transform == null)
            {
                this.m_Transform = base.gameObject.transform;
                return this.m_Transform;
            }

            return this.m_Transform;
        }
    }

    /// <summary>
    /// When true, TStart uses world distance instead of owner stats and OnFlyEnd skips combat,
    /// showing the end effect through the editor-view creator.
    /// </summary>
    public bool IsForView { get; set; }

    /// <summary>
    /// Attaching the visual first moves the bullet to the effect's world pose, then parents the
    /// effect with identity local values, so the visual stays where it was but now moves with the
    /// bullet.
    /// </summary>
    public UnityEngine.GameObject EffectObject
    {
        get { return this.m_efObject; }
        set
        {
            this.m_efObject = value;
            this.myTransform.position = this.m_efObject.transform.position;
            this.myTransform.rotation = this.m_efObject.transform.rotation;
            this.myTransform.localScale = this.m_efObject.transform.localScale;
            this.m_efObject.transform.parent = this.myTransform;
            this.m_efObject.transform.localPosition = Vector3.zero;
            this.m_efObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
            this.m_efObject.transform.localScale = new Vector3(1f, 1f, 1f);
            this.m_vecInitTransPos = this.m_efObject.transform.position;
            // If the target is already known, face it; the 0.01 check avoids assigning a near-zero
            // forward vector. Whichever of EffectObject and TargetObject is set second does the
            // orienting.
            if (this.m_Target != null)
            {
                Vector3 targetPosition = this.m_Target.transform.position;
                Vector3 bulletPosition = this.myTransform.position;
                Vector3 toTarget = targetPosition - bulletPosition;
                if (Vector3.Magnitude(toTarget) > 0.01f)
                    this.myTransform.forward = toTarget;
            }
        }
    }

    public UnityEngine.GameObject Owner
    {
        get { return this.m_Owner; }
        set { this.m_Owner = value; }
    }

    public UnityEngine.GameObject TargetObject
    {
        get { return this.m_Target; }
        // Reorients toward the new target only once an effect object is attached; the value is
        // dereferenced at that point, so it has to be non-null.
        set
        {
            this.m_Target = value;
            if (this.m_efObject != null)
            {
                Vector3 targetPosition = this.m_Target.transform.position;
                Vector3 bulletPosition = this.myTransform.position;
                Vector3 toTarget = targetPosition - bulletPosition;
                if (Vector3.Magnitude(toTarget) > 0.01f)
                    this.myTransform.forward = toTarget;
            }
        }
    }

    public int EndEffectID
    {
        get { return this.m_onEndEffectID; }
        set { this.m_onEndEffectID = value; }
    }

    public SoldierSkillTemplate JiNeng
    {
        get { return this.m_Jn; }
        set { this.m_Jn = value; }
    }

    public int Speed
    {
        get { return this.m_Speed; }
        set { this.m_Speed = value; }
    }

    /// <summary>
    /// Horizontal arc speed; changing it after TStart alters the motion but not the already
    /// computed flight time or vertical speed.
    /// </summary>
    public float HvSpeed
    {
        get { return this.m_hV0; }
        set { this.m_hV0 = value; }
    }

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void TStart()
    {
        this.m_bTStarted = true;
        TotemTools.ProfilerBeginSample("Bullet Start");
        // Combat bullets need an owner soldier, a template and a target; if any is missing the
        // bullet marks itself disposed, destroys its GameObject and ends the profiler sample
        // before returning.
        if (this.IsForView == false)
        {
            SoldierController comp = this.m_Owner.GetComponent<SoldierController>();
            if (comp == null || this.m_Jn == null || this.m_Target == null)
            {
                this.m_isDisposed = true;
                this.OnDestroy();
                UnityEngine.Object.Destroy(base.gameObject);
                TotemTools.ProfilerEndSample();
                return;
            }

            this.m_tempmysc = comp;
            this.m_iParty = comp.Party;
            this.m_iSeat = comp.Seat;
            this.m_iOwnerID = comp.ID;
            this.m_fAttackValue = GeneralAttackTrack.CalculatePower(comp, this.m_Jn.attack_type);
            this.m_MaxHP = comp.MaxHP;
            this.m_Gjlx = comp.Attribute.attack_type;
            this.m_MingzhongRandom = GameConf.Instance.GetMingzhonglv(comp);
            // Scales the config rate by the owner's own multiplier and truncates; for example 90
            // scaled by 0.8 gives 72.
            this.m_MingzhongRandom = (int)((float)this.m_MingzhongRandom * comp.selfMingzhonglv);
            this.m_BaojiRandom = GameConf.Instance.GetBaojilv(comp);
        }

        // Default aim is the target's current world position; arc mode replaces it below with the
        // grid cross-line position.
        this.m_LastTargetPosition = this.m_Target.transform.position;
        float distance = 0f;
        if (this.IsForView == false)
        {
            SoldierController ownerSoldier = this.Owner.GetComponent<SoldierController>();
            SoldierController targetSoldier = this.TargetObject.GetComponent<SoldierController>();
            SeekPathController ownerSeekPath = null;
            SeekPathController targetSeekPath = null;
            if (ownerSoldier != null)
            {
                ownerSeekPath = ownerSoldier.mySeekPathController;
            }

            this.m_gongjileixing = this.m_Jn.attack_type;
            if (targetSoldier != null)
            {
                targetSeekPath = targetSoldier.mySeekPathController;
            }

            // Distance is measured in grid cells between the owner's and the target's
            // PreCrossLine; for example (2,3) to (5,7) gives 5.
            if (targetSeekPath != null)
            {
                distance = Mathf.Sqrt(TotemTools.Sqr(ownerSeekPath.PreCrossLine.x - targetSeekPath.PreCrossLine.x) +
                    TotemTools.Sqr(ownerSeekPath.PreCrossLine.y - targetSeekPath.PreCrossLine.y));
                if (this.m_isUsingDandao == true)
                {
                    this.m_TargetPoint = targetSeekPath.PreCrossLine;
                    this.m_LastTargetPosition = GirdManager.Mgr.GetCrossLinePos(targetSeekPath.PreCrossLine.x, targetSeekPath.PreCrossLine.y);
                }
            }
            else
            {
                // A target without a seek path is treated as a headquarters and measured to its
                // CurrentCrossLineX and CurrentCrossLineZ.
                HeadquarterController targetHeadquarter = this.m_Target.GetComponent<HeadquarterController>();
                distance = Mathf.Sqrt(TotemTools.Sqr(ownerSeekPath.PreCrossLine.x - targetHeadquarter.CurrentCrossLineX) +
                    TotemTools.Sqr(ownerSeekPath.PreCrossLine.y - targetHeadquarter.CurrentCrossLineZ));
                if (this.m_isUsingDandao == true)
                {
                    this.m_TargetPoint = new Point(targetHeadquarter.CurrentCrossLineX, targetHeadquarter.CurrentCrossLineZ);
                    this.m_LastTargetPosition = GirdManager.Mgr.GetCrossLinePos(targetHeadquarter.CurrentCrossLineX, targetHeadquarter.CurrentCrossLineZ);
                }
            }
        }
        else
        {
            // View bullets convert world distance to cells by the grid's cellWidth, or by 0.5 when
            // no grid manager exists.
            if (GirdManager.Mgr != null)
            {
                distance = Vector3.Distance(this.TargetObject.transform.position, this.Owner.transform.position) / GirdManager.Mgr.cellWidth;
            }
            else
            {
                distance = Vector3.Distance(this.TargetObject.transform.position, this.Owner.transform.position) / 0.5f;
            }
        }

        // Flight time in milliseconds is cells * 500 / Speed; for example 5 cells at Speed 10
        // gives 250 ms. Arc mode recomputes it with m_hV0 instead.
        this.m_flyTime = Mathf.RoundToInt(distance * 1000f * 0.5f / (float)this.Speed);
        if (this.m_isUsingDandao == true)
        {
            this.m_OriPosition = this.m_vecInitTransPos;
            this.m_flyTime = Mathf.RoundToInt(distance * 1000f * 0.5f / this.m_hV0);
            // The horizontal offset is flattened, the travel time T is ground distance over m_hV0,
            // and the vertical speed is solved from y0 + v*T - G*T*T/2 = yTarget, which gives v =
            // G*T/2 - (y0 - yTarget)/T.
            Vector3 groundOffset = this.m_LastTargetPosition - this.m_OriPosition;
            groundOffset.y = 0f;
            float travelTime = groundOffset.magnitude / this.m_hV0;
            float heightTerm = 2f * (this.m_OriPosition.y - this.m_LastTargetPosition.y) / this.m_G;
            // For example, a ground distance of 20 with hV0 = 10 gives T = 2. With y0 = 1, yTarget
            // = 0 and G = 9, heightTerm = 2/9 and v = (2 - 0.111) * 4.5 ≈ 8.5. At T the height is
            // 1 + 17 - 18 = 0, so the arc lands on the target.
            this.m_yV0 = (travelTime - heightTerm / travelTime) * this.m_G / 2f;
            this.m_Dir = groundOffset.normalized;
        }

        // The visible timer starts from the logic timer so movement and resolution span the same
        // nominal duration.
        this.m_ViewFlyTime = (float)this.m_flyTime;
        TotemTools.ProfilerEndSample();
    }

    /// <summary>
    /// Treats every attack type other than MagicAttack as physical; IsMofashanghai returns the
    /// exact opposite.
    /// </summary>
    public bool IsWulishanghai()
    {
        if (this.m_Jn.attack_type != AttackType.MagicAttack)
        {
            return true;
        }

        return false;
    }

    public bool IsMofashanghai()
    {
        if (this.m_Jn.attack_type == AttackType.MagicAttack)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Position is computed from elapsed time rather than stepped: height y0 + v*t - G*t*t/2,
    /// ground origin + dir * hV0 * t. With the TStart example numbers (y0 1, v 8.5, G 9), t = 1
    /// gives a height of 5.
    /// </summary>
    private void UpdateUsingDandao()
    {
        if (this.m_bTStarted == false)
        {
            this.myTransform.position = this.m_vecInitTransPos;
            return;
        }

        TotemTools.ProfilerBeginSample("bullet update dandao");
        Vector3 vector = this.myTransform.position;
        // A transform sitting exactly at the world origin is treated as not yet placed, so the
        // first heading is measured from the arc start instead of from zero.
        if (vector.sqrMagnitude < float.Epsilon)
        {
            vector = this.m_OriPosition;
        }

        Vector3 arcPosition = new Vector3(0f, this.m_OriPosition.y + this.m_yV0 * this.m_t - 0.5f * this.m_G * this.m_t * this.m_t, 0f);
        float groundDistance = this.m_hV0 * this.m_t;
        Vector3 groundOffset = this.m_Dir * groundDistance;
        arcPosition.x = groundOffset.x + this.m_OriPosition.x;
        arcPosition.z = groundOffset.z + this.m_OriPosition.z;
        // The bullet faces along its movement since the last frame; very small moves leave the
        // heading unchanged.
        vector = arcPosition - vector;
        this.myTransform.position = arcPosition;
        if (vector.sqrMagnitude > TMath.Epsilon)
            this.myTransform.forward = vector;
        TotemTools.ProfilerEndSample();
    }

    /// <summary>
    /// Moves toward the aim point by Speed * deltaTime as a fraction of the remaining distance,
    /// capped at 1 so it never overshoots; for example Speed 10, 0.02 s and 4 units gives a
    /// fraction of 0.05, which is 0.2 units.
    /// </summary>
    private void UpdateUsingLine()
    {
        if (this.m_bTStarted == false)
        {
            this.myTransform.position = this.m_vecInitTransPos;
            return;
        }

        TotemTools.ProfilerBeginSample("bullet update line");
        Vector3 toTarget = this.m_LastTargetPosition - this.myTransform.position;
        // Within 0.01 of the aim point the bullet stops moving and turning until the aim point
        // moves again.
        if (Vector3.Magnitude(toTarget) > 0.01f)
        {
            this.myTransform.forward = toTarget;
            Vector3 position = this.myTransform.position;
            float stepFraction = (float)this.m_Speed * Time.deltaTime / Vector3.Distance(position, this.m_LastTargetPosition);
            position = Vector3.Lerp(position, this.m_LastTargetPosition, Mathf.Min(stepFraction, 1f));
            this.myTransform.position = position;
        }

        TotemTools.ProfilerEndSample();
    }

    private void Update()
    {
        if (FixedUpdateLimitBehaviour.Paused == true) return;
        // Movement runs only while the visible timer is positive; m_t accumulates in seconds while
        // the timer counts milliseconds.
        if (this.m_ViewFlyTime > 0f)
        {
            if (this.m_isUsingDandao == true)
            {
                this.UpdateUsingDandao();
            }
            else
            {
                this.UpdateUsingLine();
            }

            this.m_t += Time.deltaTime;
            this.m_ViewFlyTime -= Time.deltaTime * 1000f;
        }
    }

    /// <summary>
    /// Collects the targets first, then resolves each soldier and finally at most one headquarters,
    /// accumulating hits, criticals and damage into the statistics item.
    /// </summary>
    private void OnFlyEndUsingDandaoDanTi(SoldierSkillStatisticItem item)
    {
        int effectDamage = 0;
        TotemTools.ProfilerBeginSample("Bullet arrived dandao danti");
        List<UnityEngine.GameObject> targets = new List<UnityEngine.GameObject>();
        HeadquarterController headquarterController = null;
        // With a positive AMParams, a splash of radius AMParams / 100 cells plus 0.05 around
        // m_TargetPoint is checked against every soldier and headquarters of the opposing party;
        // for example 150 gives 1.5 cells. A later headquarters in range replaces an earlier one.
        if (this.m_Jn.AMParams > 0)
        {
            float splashRadius = (float)this.m_Jn.AMParams / 100f;
            int party;
            // Party 0 targets party 1, and any other party targets party 0.
            if (this.m_iParty == 0)
            {
                party = 1;
            }
            else
            {
                party = 0;
            }

            List<HeadquarterController> headerquarters = GameController.Instance.GetHeaderquarters(party);
            foreach (HeadquarterController enemyHeadquarter in headerquarters)
            {
                if (enemyHeadquarter)
                {
                    foreach (SoldierController soldierController in enemyHeadquarter.Soldiers)
                    {
                        if (soldierController == null)
                        {
                            continue;
                        }

                        SeekPathController mySeekPathController = soldierController.mySeekPathController;
                        if (EyeController.Distance(this.m_TargetPoint, 0, mySeekPathController.PreCrossLine, soldierController.Attribute.width_body / 2) < splashRadius + 0.05f)
                        {
                            targets.Add(soldierController.gameObject);
                        }
                    }

                    if (EyeController.Distance(this.m_TargetPoint, 0, new Point(enemyHeadquarter.CurrentCrossLineX, enemyHeadquarter.CurrentCrossLineZ), enemyHeadquarter.width / 2) < splashRadius + 0.05f)
                    {
                        headquarterController = enemyHeadquarter;
                    }
                }
            }
        }

        // Without a splash, a single-target template hits only the direct target, either as a
        // soldier or as a headquarters.
        if (this.m_Jn.AMParams <= 0 && this.m_Jn.Range == JnRangeType.danTi && this.m_Target != null)
        {
            SoldierController targetSoldier = this.m_Target.GetComponent<SoldierController>();
            if (targetSoldier != null)
            {
                targets.Add(this.m_Target);
            }
            else
            {
                headquarterController = this.m_Target.GetComponent<HeadquarterController>();
            }
        }

        bool anyHit = false;
        // The base power is reset at the start of each target, so a critical on one target
        // does not carry its doubling into later targets.
        float power = this.m_fAttackValue;
        foreach (UnityEngine.GameObject target in targets)
        {
            effectDamage = 0;
            power = this.m_fAttackValue;
            // When the template's own isMingzhong check fails, this target receives nothing at
            // all.
            if (this.m_Jn.isMingzhong() == false)
            {

            }
            else
            {
                SoldierController targetSoldier = target.GetComponent<SoldierController>();
                // Buffs and traps are applied before the hit roll, so they land on a target even
                // if the roll below then misses; shangHai effects only sum into the fixed damage.
                foreach (SoldierSkillTemplate.JnEffect jnEffect in this.m_Jn.Effects)
                {
                    switch (jnEffect.Type)
                    {
                        case JnEffectType.buff:
                            if (jnEffect.CanEffectInRandom())
                            {
                                targetSoldier.PushBuff(jnEffect.ParamsValue[0], this.m_Owner, this.m_Jn.skill_id, this.m_iParty, this.m_iSeat, this.m_Jn.attack_type, this.m_tempmysc);
                            }

                            break;
                        case JnEffectType.trap:
                            TotemTools.ProfilerBeginSample("Trick OnAttack 8");
                            AttackTrap.CreateAttackTrap(jnEffect.ParamsValue[0], targetSoldier, this.m_iParty, this.m_iSeat, this.m_tempmysc);
                            TotemTools.ProfilerEndSample();
                            break;
                        case JnEffectType.shangHai:
                            if (jnEffect.CanEffectInRandom())
                            {
                                effectDamage += jnEffect.ParamsValue[0];
                            }

                            break;
                        case JnEffectType.wulizhiliao:
                            break;
                        case JnEffectType.mofazhiliao:
                            break;
                        case JnEffectType.tizhizhiliao:
                            break;
                        case JnEffectType.wulizishenzhiliao:
                            break;
                        case JnEffectType.mofazhishenzhiliao:
                            break;
                        case JnEffectType.tizhizishenzhiliao:
                            break;
                        case JnEffectType.beishuwulishanghai:
                            break;
                        case JnEffectType.beishumofashanghai:
                            break;
                    }
                }

                bool isBaoji = false;
                // Normal attacks roll against the owner rate minus the target's dodge, for example
                // 72 - (10 + 5) = 57. A failed roll moves on to the next target, while a negative
                // rate ends the loop so the remaining targets get no damage.
                if (this.m_Jn.TypeHost == GongjiType.putonggongji)
                {
                    int hitRate = this.m_MingzhongRandom;
                    if (targetSoldier != null)
                    {
                        int dodgeRate = targetSoldier.selfShanbilv + GameConf.Instance.GetShanbilv(targetSoldier);
                        hitRate -= dodgeRate;
                    }

                    if (hitRate >= 0)
                    {
                        bool isHit = GameConf.Instance.isMingzhong(hitRate);
                        if (!isHit)
                        {
                            continue;
                        }

                        anyHit = true;
                    }
                    else
                    {
                        break;
                    }

                    isBaoji = GameConf.Instance.isBaoji(this.m_BaojiRandom);
                }
                else
                {
                    // Other attack hosts always hit, but with zero power, so only the fixed damage
                    // reaches the target.
                    anyHit = true;
                    isBaoji = false;
                    power = 0f;
                }

                item.m_iMingZhongTimes++;
                float fixedDamage = (float)effectDamage;
                // A critical doubles only the power part; the fixed damage is left as it is.
                if (isBaoji)
                {
                    power *= 2f;
                    item.m_iCriticalTimes++;
                }

                fixedDamage += this.m_BuffAddGudingzhi;
                float dealtDamage = targetSoldier.Soldier_OnJinengAttackWithXiangkeType(power, fixedDamage, this.m_Owner, this.m_Jn, this.m_iParty, this.m_iSeat, this.m_gongjileixing, isBaoji, this.m_iOwnerID, targetSoldier);
                // Life steal heals the owner by floor(power * (factor - 1)) on normal hits while
                // the owner is alive; for example power 100 and factor 1.2 give 20 HP.
                if (this.m_Jn.TypeHost == GongjiType.putonggongji && power > float.Epsilon && this.m_tempmysc != null && this.m_tempmysc.IsRealDie == false)
                {
                    int lifeSteal = Mathf.FloorToInt(power * (this.m_tempmysc.BuffMgr.caculateValue(JnBuffEffectType.puGongXiXue, JnBuffEffectType.unknown, ParamDataType.BaiFenBi) - 1f));
                    this.m_tempmysc.Soldier_OnGetHp(lifeSteal, true);
                }

                item.m_iTotalHurt += (int)dealtDamage;
            }
        }

        // Headquarters only read shangHai effects and roll against the undodged rate; a miss
        // disposes the bullet and returns, which skips both the miss status and the end effect.
        power = this.m_fAttackValue;
        if (headquarterController != null)
        {
            if (this.m_Jn.isMingzhong() == false)
            {
                return;
            }

            effectDamage = 0;
            using (IEnumerator<SoldierSkillTemplate.JnEffect> enumerator = ((IEnumerable<SoldierSkillTemplate.JnEffect>)this.m_Jn.Effects).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    JnEffectType type = enumerator.Current.Type;
                    if (type == JnEffectType.shangHai)
                    {
                        if (enumerator.Current.CanEffectInRandom())
                        {
                            effectDamage += enumerator.Current.ParamsValue[0];
                        }
                    }
                }
            }

            bool isBaoji = false;
            if (this.m_Jn.TypeHost == GongjiType.putonggongji)
            {
                bool isHit = GameConf.Instance.isMingzhong(this.m_MingzhongRandom);
                if (!isHit)
                {
                    this.m_isDisposed = true;
                    this.OnDestroy();
                    TotemTools.ProfilerEndSample();
                    return;
                }

                anyHit = true;
                isBaoji = GameConf.Instance.isBaoji(this.m_BaojiRandom);
            }
            else
            {
                anyHit = true;
                power = 0f;
            }

            item.m_iMingZhongTimes++;
            float fixedDamage = (float)effectDamage;
            if (isBaoji)
            {
                item.m_iCriticalTimes++;
                power *= 2f;
            }

            fixedDamage += this.m_BuffAddGudingzhi;
            // The statistics count only the fixed damage for headquarters, not the power part
            // passed to OnAttack.
            item.m_iTotalHurt += (int)fixedDamage;
            headquarterController.OnAttack(power, fixedDamage, this.m_Owner, this.m_Jn, this.m_iParty, this.m_iSeat, isBaoji);
        }

        // If no target was hit, a status built from a fixed text id is started as a coroutine on
        // the owner.
        if (!anyHit && this.m_tempmysc != null)
        {
            this.m_tempmysc.AddCoroutineId(this.m_tempmysc.myStartCoroutine(this.m_tempmysc.addStatus(this.m_tempmysc, new TotemString(36000055).GetSystemString(), this.m_tempmysc.Party)));
        }

        TotemTools.ProfilerEndSample();
    }

    /// <summary>
    /// Resolves only the direct target, so the list holds at most one soldier; a null target only
    /// logs a warning and leads straight to the no-hit status.
    /// </summary>
    private void OnFlyEndUsingQunTi(SoldierSkillStatisticItem item)
    {
        int effectDamage = 0;
        List<UnityEngine.GameObject> targets = new List<UnityEngine.GameObject>();
        HeadquarterController headquarterController = null;
        if (this.m_Target != null)
        {
            SoldierController targetSoldier = this.m_Target.GetComponent<SoldierController>();
            if (targetSoldier != null)
            {
                targets.Add(this.m_Target);
            }
            else
            {
                headquarterController = this.m_Target.GetComponent<HeadquarterController>();
            }
        }
        else
        {
            HLog.LogWarning(new TotemString(this.m_Jn.skill_name_ID).GetSystemString() + "m_Target == null");
        }

        bool anyHit = false;
        float power = this.m_fAttackValue;
        foreach (UnityEngine.GameObject target in targets)
        {
            effectDamage = 0;
            if (this.m_Jn.isMingzhong() == false)
            {
            }
            else
            {
                SoldierController targetSoldier = target.GetComponent<SoldierController>();
                foreach (SoldierSkillTemplate.JnEffect jnEffect in this.m_Jn.Effects)
                {
                    HLog.Log("effect.Type:" + jnEffect.Type);
                    switch (jnEffect.Type)
                    {
                        case JnEffectType.buff:
                            if (jnEffect.CanEffectInRandom())
                            {
                                targetSoldier.PushBuff(jnEffect.ParamsValue[0], this.m_Owner, this.m_Jn.skill_id, this.m_iParty, this.m_iSeat, this.m_Jn.attack_type, this.m_tempmysc);
                            }

                            break;
                        case JnEffectType.shangHai:
                            if (jnEffect.CanEffectInRandom())
                            {
                                effectDamage += jnEffect.ParamsValue[0];
                            }

                            break;
                        case JnEffectType.trap:
                            AttackTrap.CreateAttackTrap(jnEffect.ParamsValue[0], targetSoldier, this.m_iParty, this.m_iSeat, this.m_tempmysc);
                            break;
                        case JnEffectType.wulizhiliao:
                            break;
                        case JnEffectType.mofazhiliao:
                            break;
                        case JnEffectType.tizhizhiliao:
                            break;
                        case JnEffectType.wulizishenzhiliao:
                            break;
                        case JnEffectType.mofazhishenzhiliao:
                            break;
                        case JnEffectType.tizhizishenzhiliao:
                            // This path also applies tizhizishenzhiliao through the helper, scaled
                            // by the owner's maximum HP.
                            GeneralAttackTrack.OnAttackTizhizishenzhiliao(targetSoldier, jnEffect, this.m_MaxHP);
                            break;
                        case JnEffectType.beishuwulishanghai:
                            break;
                        case JnEffectType.beishumofashanghai:
                            break;
                    }
                }

                bool isBaoji = false;
                if (this.m_Jn.TypeHost == GongjiType.putonggongji)
                {
                    int hitRate = this.m_MingzhongRandom;
                    if (targetSoldier != null)
                    {
                        int dodgeRate = targetSoldier.selfShanbilv + GameConf.Instance.GetShanbilv(targetSoldier);
                        hitRate -= dodgeRate;
                    }

                    // A negative dodge-adjusted rate starts a status from another fixed text id on
                    // the target itself before ending the loop.
                    if (hitRate >= 0)
                    {
                        bool isHit = GameConf.Instance.isMingzhong(hitRate);
                        if (!isHit)
                        {
                            continue;
                        }

                        anyHit = true;
                    }
                    else
                    {
                        targetSoldier.AddCoroutineId(targetSoldier.myStartCoroutine(targetSoldier.addStatus(targetSoldier, new TotemString(36000056).GetSystemString(), -1)));
                        break;
                    }

                    isBaoji = GameConf.Instance.isBaoji(this.m_BaojiRandom);
                }
                else
                {
                    isBaoji = false;
                    power = 0f;
                }

                item.m_iMingZhongTimes++;
                float fixedDamage = (float)effectDamage;
                if (isBaoji)
                {
                    power *= 2f;
                    item.m_iCriticalTimes++;
                }

                fixedDamage += this.m_BuffAddGudingzhi;
                float dealtDamage = targetSoldier.Soldier_OnJinengAttackWithXiangkeType(power, fixedDamage, this.m_Owner, this.m_Jn, this.m_iParty, this.m_iSeat, this.m_gongjileixing, isBaoji, this.m_iOwnerID, targetSoldier);
                if (this.m_Jn.TypeHost == GongjiType.putonggongji && power > float.Epsilon && this.m_tempmysc != null && this.m_tempmysc.IsRealDie == false)
                {
                    int lifeSteal = Mathf.FloorToInt(power * (this.m_tempmysc.BuffMgr.caculateValue(JnBuffEffectType.puGongXiXue, JnBuffEffectType.unknown, ParamDataType.BaiFenBi) - 1f));
                    this.m_tempmysc.Soldier_OnGetHp(lifeSteal, true);
                }

                item.m_iTotalHurt += (int)dealtDamage;
            }
        }

        power = this.m_fAttackValue;
        if (headquarterController != null)
        {
            if (this.m_Jn.isMingzhong() == false)
            {
                return;
            }

            effectDamage = 0;
            using (IEnumerator<SoldierSkillTemplate.JnEffect> enumerator = ((IEnumerable<SoldierSkillTemplate.JnEffect>)this.m_Jn.Effects).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    JnEffectType type = enumerator.Current.Type;
                    if (type == JnEffectType.shangHai)
                    {
                        if (enumerator.Current.CanEffectInRandom())
                        {
                            effectDamage += enumerator.Current.ParamsValue[0];
                        }
                    }
                }
            }

            bool isBaoji = false;
            if (this.m_Jn.TypeHost == GongjiType.putonggongji)
            {
                bool isHit = GameConf.Instance.isMingzhong(this.m_MingzhongRandom);
                if (!isHit)
                {
                    this.m_isDisposed = true;
                    this.OnDestroy();
                    TotemTools.ProfilerEndSample();
                    return;
                }

                anyHit = true;
                isBaoji = GameConf.Instance.isBaoji(this.m_BaojiRandom);
            }
            else
            {
                // Non-normal attacks on a headquarters zero the power without setting anyHit, so
                // the no-hit status below still runs for them.
                power = 0f;
            }

            item.m_iMingZhongTimes++;
            float fixedDamage = (float)effectDamage;
            if (isBaoji)
            {
                item.m_iCriticalTimes++;
                power *= 2f;
            }

            fixedDamage += this.m_BuffAddGudingzhi;
            item.m_iTotalHurt += (int)fixedDamage;
            headquarterController.OnAttack(power, fixedDamage, this.m_Owner, this.m_Jn, this.m_iParty, this.m_iSeat, isBaoji);
        }

        if (!anyHit)
        {
            this.m_tempmysc.AddCoroutineId(this.m_tempmysc.myStartCoroutine(this.m_tempmysc.addStatus(this.m_tempmysc, new TotemString(36000055).GetSystemString(), this.m_tempmysc.Party)));
        }
    }

    /// <summary>
    /// Single-target templates use the splash-capable path; every other range resolves only the
    /// direct target.
    /// </summary>
    private void OnFlyEndUsingDandao(SoldierSkillStatisticItem item)
    {
        if (this.m_Jn.Range == JnRangeType.danTi)
        {
            this.OnFlyEndUsingDandaoDanTi(item);
            return;
        }

        this.OnFlyEndUsingQunTi(item);
    }

    /// <summary>
    /// Straight-line bullets resolve only the tracked target. The template's isMingzhong check
    /// comes first, then, for normal attacks, the dodge-adjusted roll; a failed roll or a negative
    /// rate shows the owner status and disposes the bullet.
    /// </summary>
    public void OnFlyEndUsingLine(SoldierSkillStatisticItem item)
    {
        int effectDamage = 0;
        TotemTools.ProfilerBeginSample("Bullet arrived line");
        if (this.m_Target != null)
        {
            SoldierController targetSoldier = this.m_Target.GetComponent<SoldierController>();
            bool isHit = this.m_Jn.isMingzhong();
            if (!isHit && this.m_tempmysc != null)
            {
                this.m_tempmysc.AddCoroutineId(this.m_tempmysc.myStartCoroutine(this.m_tempmysc.addStatus(this.m_tempmysc, new TotemString(36000055).GetSystemString(), this.m_tempmysc.Party)));
                return;
            }

            if (this.m_Jn.TypeHost == GongjiType.putonggongji)
            {
                int hitRate = this.m_MingzhongRandom;
                if (targetSoldier != null)
                {
                    hitRate = this.m_MingzhongRandom - (targetSoldier.selfShanbilv + GameConf.Instance.GetShanbilv(targetSoldier));
                }

                // A dodge-adjusted rate below zero skips the roll and counts as a miss.
                if (hitRate >= 0)
                {
                    isHit = GameConf.Instance.isMingzhong(hitRate);
                    if (!isHit)
                    {
                        if (this.m_tempmysc != null)
                        {
                            this.m_tempmysc.AddCoroutineId(this.m_tempmysc.myStartCoroutine(this.m_tempmysc.addStatus(this.m_tempmysc, new TotemString(36000055).GetSystemString(), this.m_tempmysc.Party)));
                        }

                        this.m_isDisposed = true;
                        this.OnDestroy();
                        TotemTools.ProfilerEndSample();
                        return;
                    }
                }
                else
                {
                    if (this.m_tempmysc != null)
                    {
                        this.m_tempmysc.AddCoroutineId(this.m_tempmysc.myStartCoroutine(this.m_tempmysc.addStatus(this.m_tempmysc, new TotemString(36000055).GetSystemString(), this.m_tempmysc.Party)));
                    }

                    this.m_isDisposed = true;
                    this.OnDestroy();
                    TotemTools.ProfilerEndSample();
                    return;
                }
            }

            // For a soldier, all effects are applied before damage, including zhiLiao healing,
            // which is either a fixed value or a percentage of the target's maximum HP; for
            // example 20 percent of 500 gives 100.
            float power = this.m_fAttackValue;
            if (targetSoldier != null)
            {
                effectDamage = 0;
                foreach (SoldierSkillTemplate.JnEffect jnEffect in this.m_Jn.Effects)
                {
                    switch (jnEffect.Type)
                    {
                        case JnEffectType.buff:
                            if (jnEffect.CanEffectInRandom())
                            {
                                targetSoldier.PushBuff(jnEffect.ParamsValue[0], this.m_Owner, this.m_Jn.skill_id, this.m_iParty, this.m_iSeat, this.m_Jn.attack_type, this.m_tempmysc);
                            }

                            break;
                        case JnEffectType.trap:
                            AttackTrap.CreateAttackTrap(jnEffect.ParamsValue[0], targetSoldier, this.m_iParty, this.m_iSeat, this.m_tempmysc);
                            break;
                        case JnEffectType.shangHai:
                            if (jnEffect.CanEffectInRandom())
                            {
                                effectDamage += jnEffect.ParamsValue[0];
                            }

                            break;
                        case JnEffectType.zhiLiao:
                            if (jnEffect.CanEffectInRandom())
                            {
                                if (jnEffect.ParamType == ParamDataType.guDingZhi)
                                {
                                    targetSoldier.Soldier_OnGetHp(jnEffect.ParamsValue[0], true);
                                }
                                else
                                {
                                    targetSoldier.Soldier_OnGetHp((int)((float)targetSoldier.MaxHP * ((float)jnEffect.ParamsValue[0] / 100f)), true);
                                }
                            }

                            break;
                        case JnEffectType.wulizhiliao:
                            break;
                        case JnEffectType.mofazhiliao:
                            break;
                        case JnEffectType.tizhizhiliao:
                            GeneralAttackTrack.OnAttackTizhizhiliao(targetSoldier, jnEffect, this.m_MaxHP);
                            break;
                        case JnEffectType.wulizishenzhiliao:
                            break;
                        case JnEffectType.mofazhishenzhiliao:
                            break;
                        case JnEffectType.tizhizishenzhiliao:
                            GeneralAttackTrack.OnAttackTizhizishenzhiliao(targetSoldier, jnEffect, this.m_MaxHP);
                            break;
                        case JnEffectType.beishuwulishanghai:
                            break;
                        case JnEffectType.beishumofashanghai:
                            break;
                    }
                }

                // Templates aimed at youShanTarget apply only their effects and never deal damage
                // or count a hit.
                if (this.m_Jn.TargetObject != TargetObjectType.youShanTarget)
                {
                    bool isBaoji = false;
                    if (this.m_Jn.TypeHost == GongjiType.putonggongji)
                    {
                        isBaoji = GameConf.Instance.isBaoji(this.m_BaojiRandom);
                    }
                    else
                    {
                        isBaoji = false;
                        power = 0f;
                    }

                    item.m_iMingZhongTimes++;
                    float fixedDamage = (float)effectDamage;
                    if (isBaoji)
                    {
                        item.m_iCriticalTimes++;
                        power *= 2f;
                    }

                    fixedDamage += this.m_BuffAddGudingzhi;
                    float dealtDamage = targetSoldier.Soldier_OnJinengAttackWithXiangkeType(power, fixedDamage, this.m_Owner, this.m_Jn, this.m_iParty, this.m_iSeat, this.m_gongjileixing, isBaoji, this.m_iOwnerID, targetSoldier);
                    item.m_iTotalHurt += (int)dealtDamage;
                    if (this.m_Jn.TypeHost == GongjiType.putonggongji && power > float.Epsilon && this.m_tempmysc != null && this.m_tempmysc.IsRealDie == false)
                    {
                        int lifeSteal = Mathf.FloorToInt(power * (this.m_tempmysc.BuffMgr.caculateValue(JnBuffEffectType.puGongXiXue, JnBuffEffectType.unknown, ParamDataType.BaiFenBi) - 1f));
                        this.m_tempmysc.Soldier_OnGetHp(lifeSteal, true);
                    }
                }
            }
            else
            {
                // A headquarters target reads no effects here, so its fixed damage is only the
                // m_BuffAddGudingzhi bonus.
                power = this.m_fAttackValue;
                HeadquarterController targetHeadquarter = this.m_Target.GetComponent<HeadquarterController>();
                bool isBaoji = false;
                if (this.m_Jn.TypeHost == GongjiType.putonggongji)
                {
                    isBaoji = GameConf.Instance.isBaoji(this.m_BaojiRandom);
                }
                else
                {
                    isBaoji = false;
                    power = 0f;
                }

                item.m_iMingZhongTimes++;
                float fixedDamage = (float)effectDamage;
                if (isBaoji)
                {
                    item.m_iCriticalTimes++;
                    power *= 2f;
                }

                fixedDamage += this.m_BuffAddGudingzhi;
                item.m_iTotalHurt += (int)fixedDamage;
                targetHeadquarter.OnAttack(power, fixedDamage, this.m_Owner, this.m_Jn, this.m_iParty, this.m_iSeat, isBaoji);
            }
        }

        TotemTools.ProfilerEndSample();
    }

    /// <summary>
    /// Combat resolution runs before the end effect, so a miss that sets m_isDisposed suppresses
    /// the effect; view bullets skip the statistics lookup entirely.
    /// </summary>
    public void OnFlyEnd()
    {
        if (this.IsForView == false)
        {
            SoldierSkillStatisticItem soldierSkillStatistics = GameController.Instance.GetSoldierSkillStatistics(this.m_iOwnerID, this.m_Jn.skill_id);
            if (this.m_isUsingDandao == true)
            {
                this.OnFlyEndUsingDandao(soldierSkillStatistics);
            }
            else
            {
                this.OnFlyEndUsingLine(soldierSkillStatistics);
            }
        }

        if (this.m_onEndEffectID > 0 && !this.m_isDisposed)
        {
            TotemTools.ProfilerBeginSample("bullet arrived EndEffect");
            Vector3 position = this.myTransform.position;
            if (this.IsForView == false)
            {
                IndependentJnShow.CreateIndependetJnShow(this.m_onEndEffectID, position);
            }
            else
            {
                IndependentJnShow.CreateEditorViewIndependetJnShow(this.m_onEndEffectID, position);
            }

            TotemTools.ProfilerEndSample();
        }
    }

    /// <summary>
    /// Logic tick: a disposed bullet does nothing, and the limiter can skip ticks.
    /// </summary>
    public override void TFixedUpdate(float delta)
    {
        if (this.m_isDisposed)
        {
            return;
        }

        if (!base.TryFixedUpdate())
        {
            return;
        }

        TotemTools.ProfilerBeginSample("Bullet FixedUpdate 1");
        // Only line mode follows a moving target; the arc keeps the landing point fixed at TStart.
        if (this.m_Target != null && this.m_isUsingDandao == false)
        {
            this.m_LastTargetPosition = this.m_Target.transform.position + this.m_deltaVect;
        }

        TotemTools.ProfilerEndSample();
        // The check runs before the decrement, so 250 ms at 20 ms steps resolves on the 14th tick,
        // when the timer reads -10. OnFlyEnd runs before m_isDisposed is set because it reads that
        // flag to decide on the end effect.
        if (this.m_flyTime < 0)
        {
            this.OnFlyEnd();
            this.OnDestroy();
            this.m_isDisposed = true;
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }

        // Each tick subtracts the fixed step converted to whole milliseconds.
        this.m_flyTime -= Mathf.RoundToInt(GlobalDef.UerFixedDeltaTime * 1000f);
    }
}
