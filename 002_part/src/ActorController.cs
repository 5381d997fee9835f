/*
 * Hands each actor a sequential integer ID from a counter shared by all instances, taken in Awake;
 * the static reset methods rewind or reposition that counter for actors created afterwards.
 */
using UnityEngine;

public class ActorController : LordarixBehaviour
{
    private static int m_seqeunce = 0;
    private int m_actorID = -1;

    public int ActorID
    {
        get { return m_actorID; }
    }

    public override void Awake()
    {
        base.Awake();
        m_actorID = GetUniqueID();
    }

    public void ResetActorID(int id)
    {
        m_actorID = id;
    }

    public virtual void Start()
    {

    }

    public void InitTrickList()
    {
        
    }

    private static int GetUniqueID()
    {
        // Post-increment returns the current value before advancing, so after ResetUniqueID(5) the
        // next actor gets 5 and the counter becomes 6.
        return m_seqeunce++;
    }

    public static void ResetUniqueID()
    {
        m_seqeunce = 0;
    }

    public static void ResetUniqueID(int iID)
    {
        m_seqeunce = iID;
    }

    public virtual void Update()
    {

    }

    public static int CurUniqueID
    {
        get
        {
            return m_seqeunce;
        }
    }
}
