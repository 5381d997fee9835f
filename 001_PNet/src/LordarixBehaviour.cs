/*
 * Extends FixedUpdateLimitBehaviour with helpers that start coroutines through CoroutineLite and
 * record their ids, so that all of them can be stopped together. Awake must run before
 * myStartCoroutine, because the id list is created there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LordarixBehaviour : FixedUpdateLimitBehaviour
{
	
	Dictionary<int, IEnumerator> m_InternalCoroutines;
	List<int> m_erasedCoroutines;
	Dictionary<int, IEnumerator> m_addCoroutines;
	List<int> m_coroutine_id_list;

    public LordarixBehaviour()
        : base()
    {
    }


    ~LordarixBehaviour()
    {
    }

    public override void Awake()
    {
        base.Awake();
		m_InternalCoroutines = new Dictionary<int, IEnumerator>();
		m_erasedCoroutines = new List<int>();
		m_addCoroutines = new Dictionary<int, IEnumerator>();
		m_coroutine_id_list = new List<int>();
    }
    public override void TFixedUpdate(float delta)
    {
        base.TFixedUpdate(delta);

    }

    //工作函数
	public int myStartCoroutine(IEnumerator coroutine)
    {
		int id = CoroutineLite.StartCoroutine(coroutine);
		m_coroutine_id_list.Add(id);
		return id;
    }

    /// <summary>
    /// Does not remove the id from m_coroutine_id_list, so myStopAllCoroutine later passes it to
    /// CoroutineLite.StopCoroutine again.
    /// </summary>
    public void myStopCoroutine(int coroutineId)
    {
        CoroutineLite.StopCoroutine(coroutineId);
    }
	
	public void myStopAllCoroutine()
	{
		foreach(int id in m_coroutine_id_list)
		{
			CoroutineLite.StopCoroutine(id);			
		}
		m_coroutine_id_list.Clear();
	}
}
