/*
 * Moves units over a grid height field and detects which soldiers, headquarters, traps and player
 * skills come within range of each other. BodyController gives a GameObject an upright capsule
 * collider and a kinematic Rigidbody, snaps each Move onto a height interpolated from GirdManager
 * cross-line heights, and tracks terrain contact. HCollisionManager is a lazily created singleton
 * holding per-party lists of soldiers and headquarters plus trap and skill lists; FixedUpdate does
 * nothing until OnStartGame runs, and OnEndGame clears the lists and disables it again. Each
 * active FixedUpdate call first prunes dead or disposed entries, then runs the pair tests in a
 * fixed order and reports hits through OnHCollisionView callbacks, followed by OnProcessHCollision
 * on each observer.
 */
using UnityEngine;
using System.Collections.Generic;

    
/// <summary>
/// Component that owns the physics body of a unit; the collider is created in Awake, so before
/// Awake the size properties read as zero and ignore writes.
/// </summary>
public class BodyController : MonoBehaviour
{
    public static readonly int DO_RAY_CAST_FRAMES = 3;
    private SeekPathController m_ComonentSeekPath = null;
    private CapsuleCollider m_Collider = null;
    private Rigidbody m_Rigibody = null;
    private bool m_isGrounded = false;
    private Transform m_myTransform = null;
    /// <summary>
    /// -1 marks the layer as not looked up yet; see TerrainLayer.
    /// </summary>
    private int m_TerrianLayer = -1;
    private float m_LatestPositionY = 0.0f;
    private int m_DoRayCastCount = 0;

    public Transform myTransform
    {
        get { return m_myTransform; }
    }
    
    public SeekPathController mySeekPathController
    {
        get{return m_ComonentSeekPath;}set{m_ComonentSeekPath = value;}
    }

    private int TerrainLayer
    {
        get
        {
            // LayerMask.NameToLayer returns -1 when no layer has that name, so in that case the
            // lookup repeats on every call and no collision ever matches the terrain layer.
            if (m_TerrianLayer < 0)
            {
                m_TerrianLayer = LayerMask.NameToLayer("terrain");
            }
            return m_TerrianLayer;
        }
    }

    private void Awake()
    {
        m_myTransform = gameObject.transform;
        
        m_Collider = gameObject.AddComponent<CapsuleCollider>();
        // 1 selects the Y axis, so the capsule stands upright.
        m_Collider.direction = 1;
        m_Collider.isTrigger = false;
        
        m_Rigibody = gameObject.AddComponent<Rigidbody>();
        if(m_Rigibody)
        {
            m_Rigibody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            // Kinematic with no gravity: the body is placed only by Move, not by physics forces.
            m_Rigibody.isKinematic = true;
            m_Rigibody.useGravity = false;
            m_Rigibody.mass = 1f;
        }
    }
    
    private void Start()
    {
    }

    
    /// <summary>
    /// Applies motion, then replaces Y with the ground height under the new point, or 0 when no
    /// GirdManager exists, so any vertical part of motion is discarded. Example with mLeftUpConer
    /// at the origin and cellWidth 2: a target at x 3, z -5 gives fx 1.5 and fz 2.5, so grid_x 1,
    /// grid_z 2 with fractions 0.5 and 0.5, and the height is the midpoint between cross-line
    /// heights (1,2) and (2,3).
    /// </summary>
    public void Move(Vector3 motion)
    {
        Vector3 position = m_Rigibody.position + motion;

        float height = 0;
        if (GirdManager.Mgr != null)
        {
            int grid_x = 0;
            int grid_z = 0;
            Vector3 off = position - GirdManager.Mgr.mLeftUpConer;
            float fx = off.x / GirdManager.Mgr.cellWidth;

            grid_x = Mathf.FloorToInt(fx);
            // fx keeps only the fraction inside the cell, in the range [0,1).
            fx -= grid_x;

            // Z is negated so grid rows count upward as world z decreases away from the left-up
            // corner.
            float fz = -off.z / GirdManager.Mgr.cellWidth;
            grid_z = Mathf.FloorToInt(fz);
            fz -= grid_z;

            float[] hs = new float[2];
            hs[0] = GirdManager.Mgr.GetCrossLineHeight(grid_x, grid_z);


            //判断上下三角
            if (fz > 0.01)
            {
                // Above the 0.01 threshold the second corner is the diagonal one a row further;
                // otherwise it is the neighbour in the same row.
                hs[1] = GirdManager.Mgr.GetCrossLineHeight(grid_x + 1, grid_z + 1);
            }
            else
            {
                hs[1] = GirdManager.Mgr.GetCrossLineHeight(grid_x + 1, grid_z);
            }

            // Interpolation uses only fx; fz only decides which second corner is taken.
            height = Mathf.Lerp(hs[0], hs[1], fx);
        }

        position.y = height; 
        // The Transform is set on every call; the Rigidbody is moved as well only while the
        // manager's user-collision flag is off.
        transform.position = position;
      
        if(!HCollisionManager.m_isUsingUserCollision) m_Rigibody.MovePosition (position);
    }

    public float height
    {
        get
        {
            if (m_Collider != null)
            {
                return m_Collider.height;
            }
            return 0f;
        }
        set
        {
            if (m_Collider != null)
            {
                m_Collider.height = value;
            }
        }
    }

    public float radius
    {
        get
        {
            if (m_Collider != null)
            {
                return m_Collider.radius;
            }
            return 0f;
        }
        set
        {
            if (m_Collider != null)
            {
                m_Collider.radius = value;
            }
        }
    }

    public Vector3 center
    {
        get
        {
            if (m_Collider != null)
            {
                return m_Collider.center;
            }
            return Vector3.zero;
        }
        set
        {
            if (m_Collider != null)
            {
                m_Collider.center = value;
            }
        }
    }

    /// <summary>
    /// True after entering a collision with an object on the terrain layer; contacts with other
    /// layers leave it unchanged.
    /// </summary>
    public bool isGrounded
    {
        get
        {
            return m_isGrounded;
        }
    }

    public void OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.layer == TerrainLayer)
        {
            m_isGrounded = true;
        }
    }

    public void OnCollisionExit(Collision collisionInfo)
    {
        // The flag is a plain bool, not a count, so any single terrain exit clears it even if
        // another terrain contact remains.
        if (collisionInfo.gameObject.layer == TerrainLayer)
        {
            m_isGrounded = false;
        }
    }
}    
    
public class HCollisionManager
{
    private static HCollisionManager m_Instance;
    /// <summary>
    /// Created on first access and kept for the rest of the run; per-game state is reset through
    /// OnStartGame and OnEndGame rather than by recreating the instance.
    /// </summary>
    public static HCollisionManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new HCollisionManager();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Gates FixedUpdate; false until OnStartGame.
    /// </summary>
    private bool m_canDoWork = false;
    
    /// <summary>
    /// Read by BodyController.Move; while true, bodies are moved only through their Transform.
    /// </summary>
    public static bool m_isUsingUserCollision = true;
    
    private List<SoldierController> m_party0SoldierCollisionList = new List<SoldierController>();
    private List<SoldierController> m_party1SoldierCollisionList = new List<SoldierController>();
    private List<HeadquarterController> m_party0HqCollisionList = new List<HeadquarterController>();
    private List<HeadquarterController> m_party1HqCollisionList = new List<HeadquarterController>();
    private List<AttackTrap> m_TrapCollisionList = new List<AttackTrap>();
    private List<PlayerSkillController> m_PlayerSkillCollisionList = new List<PlayerSkillController>();
    
    /// <summary>
    /// Soldier view range, in the same units as cross-line coordinates.
    /// </summary>
    public static readonly int SOLDIER_EYE_RADIUS = 22;
    
    //----------------------------------------
    //---Methods
    //----------------------------------------
    public void OnStartGame()
    {
        // Clears before enabling so entries registered during a previous game are not processed.
        ClearAll();
        m_canDoWork = true;
        
        HLog.Log("[Kestrel] HCollisionManager OnStartGame");
    }
    
    public void OnEndGame()
    {
        ClearAll();
        m_canDoWork = false;
         HLog.Log("[Kestrel] HCollisionManager OnEndGame");
    }

    
    
    private void ClearAll()
    {
        m_party0SoldierCollisionList.Clear();
        m_party1SoldierCollisionList.Clear();
        m_party0HqCollisionList.Clear();
        m_party1HqCollisionList.Clear();
        m_TrapCollisionList.Clear();
        m_PlayerSkillCollisionList.Clear();
    }
    
    /// <summary>
    /// Ignores null, fully dead and already listed soldiers; a Party other than 0 or 1 is stored in
    /// neither list, so such a soldier is never tested.
    /// </summary>
    public void AddSoldier(SoldierController sol)
    {
        if(sol == null || sol.IsRealDie == true)return;

        if (sol.Party == 0 && m_party0SoldierCollisionList.Contains(sol) == false)
        {
            m_party0SoldierCollisionList.Add(sol);
            
        }
        else if (sol.Party == 1 && m_party1SoldierCollisionList.Contains(sol) == false)
        {
            m_party1SoldierCollisionList.Add(sol);
            
        }
    }
    
    
    /// <summary>
    /// Removes the headquarters from its own party's list; one not in the list, or with a party
    /// other than 0 or 1, leaves both lists unchanged.
    /// </summary>
    public void RemoveHeaderquarter(HeadquarterController hq)
    {
       
        if(hq.m_iParty == 0)
        {
            int index = m_party0HqCollisionList.IndexOf(hq);
            
            if(index>=0)
            {
                m_party0HqCollisionList.RemoveAt(index);
            }
        }
        else if(hq.m_iParty == 1)
        {
            int index = m_party1HqCollisionList.IndexOf(hq);
            if(index>=0)
            {
               m_party1HqCollisionList.RemoveAt(index);
            }
        }
    }
    
    public void AddHeaderQuarter(HeadquarterController hq)
    {
        // Same rules as AddSoldier, but registration checks IsDie while pruning in CheckObjects
        // checks IsRealDie.
        if(hq == null || hq.IsDie == true)return;

        if (hq.m_iParty == 0 && m_party0HqCollisionList.Contains(hq) == false)
        {
            m_party0HqCollisionList.Add(hq);
       
        }
        else if (hq.m_iParty == 1 && m_party1HqCollisionList.Contains(hq) == false)
        {
            m_party1HqCollisionList.Add(hq);
       
        }
    }
    
    /// <summary>
    /// Traps and skills are not split by party; the party they search is read from iSearchParty on
    /// each step.
    /// </summary>
    public void AddAttackTrap(AttackTrap trap)
    {
        if (trap == null || trap.Disposed == true)return;
        
        if(m_TrapCollisionList.Contains(trap) == false)
        {
            m_TrapCollisionList.Add(trap);
        }
    }
    
    public void AddPlayerSkill(PlayerSkillController skill)
    {
        if (skill == null || skill.Disposed == true)return;
        
        if(m_PlayerSkillCollisionList.Contains(skill) == false)
        {
            m_PlayerSkillCollisionList.Add(skill);
        }
    }
    
    /// <summary>
    /// Order matters: pruning runs first so the pair loops can index entries without null or death
    /// checks, and each observer's OnProcessHCollision comes only after all of its views for this
    /// step have been reported.
    /// </summary>
    public void FixedUpdate(float fDelta)
    {
        TotemTools.ProfilerBeginSample("HCollisionManager FixedUpdate");
        if(m_canDoWork)
        {
            CheckObjects();
            ProcessSoldier2Soldier();
            ProcessSoldier2HeaderQuarter();
            ProcessTrap2Soldier();
            ProcessPlayerSkill2Soldier();
        }
        TotemTools.ProfilerEndSample();
    }
    
    public void CheckObjects()
    {
        // The index advances only when the entry is kept, because RemoveAt shifts the next entry
        // into slot i.
        for(int i=0;i < m_party0SoldierCollisionList.Count; )
        {
            SoldierController sc = m_party0SoldierCollisionList[i];
            if(sc == null || sc.IsRealDie == true)
            {
                m_party0SoldierCollisionList.RemoveAt(i);
            }
            else i++;
        }
        for(int i=0;i < m_party1SoldierCollisionList.Count; )
        {
            SoldierController sc = m_party1SoldierCollisionList[i];
            if(sc == null || sc.IsRealDie == true)
            {
                m_party1SoldierCollisionList.RemoveAt(i);
            }
            else i++;
        }
        for(int i=0;i < m_party0HqCollisionList.Count; )
        {
            HeadquarterController hc = m_party0HqCollisionList[i];
            if(hc == null || hc.IsRealDie == true)
            {
                m_party0HqCollisionList.RemoveAt(i);
            }
            else i++;
        }
        for(int i=0;i < m_party1HqCollisionList.Count; )
        {
            HeadquarterController hc = m_party1HqCollisionList[i];
            if(hc == null || hc.IsRealDie == true)
            {
                m_party1HqCollisionList.RemoveAt(i);
            }
            else i++;
        }
        for(int i=0;i < m_TrapCollisionList.Count; )
        {
            AttackTrap trap = m_TrapCollisionList[i];
            if(trap == null || trap.Disposed == true)
            {
                m_TrapCollisionList.RemoveAt(i);
            }
            else i++;
        }
        for(int i=0;i < m_PlayerSkillCollisionList.Count; )
        {
            PlayerSkillController skillc = m_PlayerSkillCollisionList[i];
            if(skillc == null || skillc.Disposed == true)
            {
              m_PlayerSkillCollisionList.RemoveAt(i);
            }
            else i++;
        }
    }
    
    public void ProcessSoldier2Soldier()
    {
        int i,j;
        // Tests each party-0 soldier against each party-1 soldier once; soldiers of the same party
        // are never tested against each other.
        for(i=0;i<m_party0SoldierCollisionList.Count;i++)
        {
            for(j=0;j<m_party1SoldierCollisionList.Count;j++)
            {
                ProcessOneSoldier2OneSoldier(m_party0SoldierCollisionList[i],m_party1SoldierCollisionList[j]);
            }
        }
    }
    
    public void ProcessOneSoldier2OneSoldier(SoldierController sol0,SoldierController sol1)
    {
        if(sol0 == null || sol1 == null)
        {
            return;
        }
        // The result says which of the two sees the other; each eye controller is told only about
        // the soldier it sees.
        eSoldierViewType type = TestEyeViewCollision(sol0, sol1);
        switch(type)
        {
        case eSoldierViewType.eSVT_None:
            return;
        case eSoldierViewType.eSVT_Both:
            sol0.myEyeController.OnHCollisionViewSoldier(sol1);
            sol1.myEyeController.OnHCollisionViewSoldier(sol0);
            break;
        case eSoldierViewType.eSVT_0See1:
            sol0.myEyeController.OnHCollisionViewSoldier(sol1);
            break;
        case eSoldierViewType.eSVT_1See0:
            sol1.myEyeController.OnHCollisionViewSoldier(sol0);
            break;            
        }
    }
    /// <summary>
    /// A soldier sees the other when ViewDistance, computed with the seen soldier's half body
    /// width, is at most SOLDIER_EYE_RADIUS, so a wider body is seen from farther away. Equal
    /// widths give a symmetric answer; otherwise the bigger body is tested first, and if even that
    /// fails neither sees the other. Example: half-widths 2 and 6, 25 apart on x: half-width 6
    /// gives 19, within 22, but 25 exceeds 22 + 2, so only sol0 sees sol1.
    /// </summary>
    private eSoldierViewType TestEyeViewCollision(SoldierController sol0, SoldierController sol1)
    {
        Point crossline0 = sol0.mySeekPathController.CurrentCrossLine;
        Point crossline1 = sol1.mySeekPathController.CurrentCrossLine;
        // Integer halving: a body width of 5 gives 2.
        int width0half = sol0.Attribute.width_body/2;
        int width1half = sol1.Attribute.width_body/2;
        if(width0half == width1half)
        {
            // Box early-out: the straight distance is at least the larger axis difference m, so
            // ViewDistance is at least m minus the half-width, and this rejects only pairs the
            // full test would reject too.
            if(Mathf.Abs(crossline0.x - crossline1.x) > SOLDIER_EYE_RADIUS + width1half ||
                Mathf.Abs(crossline0.y - crossline1.y) > SOLDIER_EYE_RADIUS + width1half)
            {
                return eSoldierViewType.eSVT_None;
            }
            float view_distance = ViewDistance(crossline0, crossline1, width1half);
            if(view_distance > SOLDIER_EYE_RADIUS) return eSoldierViewType.eSVT_None;
            return eSoldierViewType.eSVT_Both;
        }
        
        int bigger_width_half = Mathf.Max(width0half,width1half);
        int smaller_width_half = Mathf.Min(width0half,width1half);
        // True when sol1 is the bigger body, the one visible from farther away.
        bool flag = (bigger_width_half == width1half);
        if(Mathf.Abs(crossline0.x - crossline1.x) > SOLDIER_EYE_RADIUS + bigger_width_half ||
                Mathf.Abs(crossline0.y - crossline1.y) > SOLDIER_EYE_RADIUS + bigger_width_half)
        {
            return eSoldierViewType.eSVT_None;
        }
        
        float view_distance_bigger = ViewDistance(crossline0, crossline1, bigger_width_half);
        if(view_distance_bigger > SOLDIER_EYE_RADIUS) return eSoldierViewType.eSVT_None;
        
        // Reaching here, the bigger body is already seen by the other soldier; these tests decide
        // whether the smaller body is seen too.
        if(Mathf.Abs(crossline0.x - crossline1.x) > SOLDIER_EYE_RADIUS + smaller_width_half ||
                Mathf.Abs(crossline0.y - crossline1.y) > SOLDIER_EYE_RADIUS + smaller_width_half)
        {
            return flag ? eSoldierViewType.eSVT_0See1 : eSoldierViewType.eSVT_1See0;
        }
        
        float view_distance_smaller = ViewDistance(crossline0, crossline1, smaller_width_half);
        if(view_distance_smaller > SOLDIER_EYE_RADIUS)
        {
            return flag ? eSoldierViewType.eSVT_0See1 : eSoldierViewType.eSVT_1See0;
        }
        return eSoldierViewType.eSVT_Both;
    }
    
    public void ProcessSoldier2HeaderQuarter()
    {
        int i,j;
        for(i=0;i < m_party0SoldierCollisionList.Count; i++)
        {
            for(j=0;j<m_party1HqCollisionList.Count;j++)
            {
                ProcessOneSoldier2OneHQ(m_party0SoldierCollisionList[i],m_party1HqCollisionList[j]);
            }
            // Called after the headquarters loop; soldier-to-soldier views for this step were
            // already reported by ProcessSoldier2Soldier.
            m_party0SoldierCollisionList[i].myEyeController.OnProcessHCollision();
        }
        for(i=0;i < m_party1SoldierCollisionList.Count; i++)
        {
            for(j=0;j<m_party0HqCollisionList.Count;j++)
            {
                ProcessOneSoldier2OneHQ(m_party1SoldierCollisionList[i],m_party0HqCollisionList[j]);
            }
            m_party1SoldierCollisionList[i].myEyeController.OnProcessHCollision();
        }
    }
    
    public void ProcessOneSoldier2OneHQ(SoldierController sol0, HeadquarterController hq1)
    {
        // Same-party pairs are skipped here as well, although the callers already pair each party
        // only with the other party's headquarters.
        if(sol0 == null || hq1 == null || sol0.Party == hq1.m_iParty)
        {
            return;
        }
        // Only the soldier is notified; any result other than eSVT_None counts as the soldier
        // seeing the headquarters.
        eSoldierViewType type = TestEyeViewCollision2HQ(sol0, hq1);
        switch(type)
        {
        case eSoldierViewType.eSVT_None:
            return;
        case eSoldierViewType.eSVT_Both:
        case eSoldierViewType.eSVT_0See1:
        case eSoldierViewType.eSVT_1See0:
            sol0.myEyeController.OnHCollisionViewHQ(hq1);
            break;
        }
    }
    private eSoldierViewType TestEyeViewCollision2HQ(SoldierController sol0, HeadquarterController hq1)
    {
        Point crossline0 = sol0.mySeekPathController.CurrentCrossLine;
        // Headquarters positions come from their own cross-line coordinates and width, not from a
        // SeekPathController.
        Point crossline1 = new Point(hq1.CurrentCrossLineX, hq1.CurrentCrossLineZ);
        int width1half = hq1.width/2;
        if(Mathf.Abs(crossline0.x - crossline1.x) > SOLDIER_EYE_RADIUS + width1half ||
            Mathf.Abs(crossline0.y - crossline1.y) > SOLDIER_EYE_RADIUS + width1half)
        {
            return eSoldierViewType.eSVT_None;
        }
        float view_distance = ViewDistance(crossline0, crossline1, width1half);
        if(view_distance > SOLDIER_EYE_RADIUS) return eSoldierViewType.eSVT_None;
        return eSoldierViewType.eSVT_Both;
    }
    
    public void ProcessTrap2Soldier()
    {
        int i,j;
        AttackTrap trap;
        for(i=0;i < m_TrapCollisionList.Count;i++)
        {
            trap = m_TrapCollisionList[i];
            // Traps whose ChufaDis is zero or negative are skipped entirely, including their
            // OnProcessHCollision.
            if(trap.ChufaDis > 0)
            {
                // 0 selects party-0 soldiers; any other value selects party 1.
                if(trap.iSearchParty == 0)
                {
                    for (j = 0; j < m_party0SoldierCollisionList.Count; j++)
                    {
                        ProcessOneTrap2OneSoldier(trap, m_party0SoldierCollisionList[j]);
                    }
                    
                }
                else
                {
                    for (j = 0; j < m_party1SoldierCollisionList.Count; j++)
                    {
                        ProcessOneTrap2OneSoldier(trap, m_party1SoldierCollisionList[j]);
                    }
                }
                // Runs once per active trap, after all candidate soldiers have been tested.
                trap.OnProcessHCollision();
            }
        }
    }
    
    public void ProcessOneTrap2OneSoldier(AttackTrap trap, SoldierController sol)
    {
        if(trap == null || sol == null)
        {
            return;
        }
        eSoldierViewType type = TestTrapViewCollision2Soldier(trap, sol);
        switch(type)
        {
        case eSoldierViewType.eSVT_None:
            return;
        case eSoldierViewType.eSVT_0See1:
        case eSoldierViewType.eSVT_1See0:
        case eSoldierViewType.eSVT_Both:
            trap.OnHCollisionViewSoldier(sol);
            break;
        }
    }
    /// <summary>
    /// Same shape as the soldier test, but the range is the trap's ChufaDis and the soldier's
    /// half-width widens the target, so only eSVT_None or eSVT_Both is returned.
    /// </summary>
    private eSoldierViewType TestTrapViewCollision2Soldier(AttackTrap trap, SoldierController sol)
    {
        Point trap_pos = trap.CrossLinePos;
        Point sol_pos = sol.mySeekPathController.CurrentCrossLine;
        float radius = trap.ChufaDis;
        int sol_width_half = sol.Attribute.width_body/2;
        if(Mathf.Abs(trap_pos.x - sol_pos.x) > radius+ sol_width_half ||
            Mathf.Abs(trap_pos.y - sol_pos.y) > radius + sol_width_half)
        {
            return eSoldierViewType.eSVT_None;
        }
        float view_distance = ViewDistance(trap_pos, sol_pos, sol_width_half);
        if(view_distance > radius) return eSoldierViewType.eSVT_None;
        return eSoldierViewType.eSVT_Both;
    }
    
    public void ProcessPlayerSkill2Soldier()
    {
        int i,j;
        PlayerSkillController skill;
        for(i=0;i < m_PlayerSkillCollisionList.Count;i++)
        {
            skill = m_PlayerSkillCollisionList[i];
            // Same selection rules as traps, using SearchRadius.
            if(skill.SearchRadius> 0)
            {
                if(skill.iSearchParty == 0)
                {
                    for (j = 0; j < m_party0SoldierCollisionList.Count; j++)
                    {
                        ProcessOneSkill2OneSoldier(skill, m_party0SoldierCollisionList[j]);
                    }
                    
                }
                else
                {
                    for (j = 0; j < m_party1SoldierCollisionList.Count; j++)
                    {
                        ProcessOneSkill2OneSoldier(skill, m_party1SoldierCollisionList[j]);
                    }
                }
                skill.OnProcessHCollision();
            }
        }
    }
    
    public void ProcessOneSkill2OneSoldier(PlayerSkillController skill, SoldierController sol)
    {
        if(skill == null || sol == null)
        {
            return;
        }
        eSoldierViewType type = TestSkillViewCollision2Soldier(skill, sol);
        switch(type)
        {
        case eSoldierViewType.eSVT_None:
            return;
        case eSoldierViewType.eSVT_0See1:
        case eSoldierViewType.eSVT_1See0:
        case eSoldierViewType.eSVT_Both:
            skill.OnHCollisionViewSoldier(sol);
            break;
        }
    }
    /// <summary>
    /// Same as the trap test, with the skill's m_GridPos as the centre and SearchRadius as the
    /// range.
    /// </summary>
    private eSoldierViewType TestSkillViewCollision2Soldier(PlayerSkillController skill, SoldierController sol)
    {
        Point trap_pos = skill.m_GridPos;
        Point sol_pos = sol.mySeekPathController.CurrentCrossLine;
        float radius = skill.SearchRadius;
        int sol_width_half = sol.Attribute.width_body/2;
        if(Mathf.Abs(trap_pos.x - sol_pos.x) > radius+ sol_width_half ||
            Mathf.Abs(trap_pos.y - sol_pos.y) > radius + sol_width_half)
        {
            return eSoldierViewType.eSVT_None;
        }
        float view_distance = ViewDistance(trap_pos, sol_pos, sol_width_half);
        if(view_distance > radius) return eSoldierViewType.eSVT_None;
        return eSoldierViewType.eSVT_Both;
    }
    
    //----------------------------------------
    //----------Some Calculate------------------
    //----------------------------------------
    public static float ViewDistance(SoldierController solObj0, SoldierController solObj1)
    {
        if(solObj0 != null && solObj1 != null)
        {
            SeekPathController control0 = solObj0.mySeekPathController;
            SeekPathController control1 = solObj1.mySeekPathController;
        
            if(control0 != null && control1 != null && solObj0 != null && solObj1 != null)
            {
                Point corss0 = control0.PreCrossLine;
                Point corss1 = control1.PreCrossLine;
                return ViewDistance(corss0, corss1, solObj1.Attribute.width_body/2);
            }
        }
        return Mathf.Infinity;
    }
    
    /// <summary>
    /// Straight-line distance d scaled by 1 - h/m, where m is the larger axis difference, clamped
    /// to [0,1]; this equals the distance from crossline0 to where the line toward crossline1
    /// enters a square of half-size h centred on crossline1. Example: axis differences 6 and 8 give
    /// d 10 and m 8; h 4 gives 10 × 0.5 = 5. With h at least m, or equal points and positive h, the
    /// factor clamps to 0 and the result is 0.
    /// </summary>
    public static float ViewDistance(Point crossline0, Point crossline1, int halfwidth1)
    {
        float viewDis = 0;
        viewDis = Mathf.Sqrt(TotemTools.Sqr(crossline0.x - crossline1.x) + TotemTools.Sqr(crossline0.y - crossline1.y));
		
        float dotDis = 1 - (float)(halfwidth1) / (Mathf.Max(Mathf.Abs(crossline0.x - crossline1.x),Mathf.Abs(crossline0.y - crossline1.y)));
        dotDis = Mathf.Clamp01(dotDis);
        return viewDis * dotDis;		
    }
}
