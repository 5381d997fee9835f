/*
 * Fires skills automatically for each registered seat on countdown timers. The single Instance
 * keeps one side per seat ID; Init and Stop empty it, and AddSide fills up to three skill slots
 * with staggered starting countdowns. Each Update turns the frame time into milliseconds and
 * counts every used slot down. When a slot expires, a skill-play network event is sent and the
 * countdown reloads from the skill's configured cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class AutoSkillController
{

    Dictionary<int, AutoSkillSide> m_Sides = new Dictionary<int, AutoSkillSide>();
    private AutoSkillController()
    {

    }
    public static AutoSkillController Instance = new AutoSkillController();
    public void Init()
    {
        m_Sides.Clear();
    }
    public void AddSide(int SeatId, int party, List<int> skillids)
    {
        // A repeated seat replaces the earlier entry; if the new skill list is empty, the seat
        // ends up with no entry at all.
        if (m_Sides.ContainsKey(SeatId))
        {
            HLog.LogError("dupe SeatId in AutoSkill");
            m_Sides.Remove(SeatId);
        }
        HLog.Log("sit SeatId in :" + SeatId);
        if (!(skillids is null) && skillids.Count > 0)
        {
            AutoSkillSide l_side = new AutoSkillSide();
            l_side.SeatId = SeatId;
            l_side.Party = party;
            int l_count = 0;
            foreach(var l_id in skillids)
            {
                // The skill's position in the list picks its slot, and AddSkill drops anything
                // past the third.
                l_side.AddSkill(l_id, l_count);
                l_count++;
            }
            m_Sides.Add(SeatId, l_side);
        }
    }
    public void Stop()
    {
        m_Sides.Clear();
    }
    public void Update(float delta)
    {
        // Truncates to whole milliseconds: a delta of 0.0167 seconds becomes 16.
        int l_delta = (int)(delta * 1000);
        if (m_Sides.Count > 0)
        {
            foreach(var l_item in m_Sides)
            {
                l_item.Value.Update(l_delta);
            }
        }
    }

    class AutoSkillSide
    {

        /// <summary>
        /// Id stays 0 in unfilled slots, and Update skips those.
        /// </summary>
        public AutoSkillInfo[] SkillInfos = new AutoSkillInfo[3] { new AutoSkillInfo() , 
                                                               new AutoSkillInfo() , 
                                                               new AutoSkillInfo() };
        public int SeatId
        {
            get;
            set;
        }

        public int Party
        {
            get;
            set;
        }
        public void AddSkill(int id, int count)
        {
            int l_count = SkillInfos.Length;
            if (count >= l_count)
            {
                return;
            }
            var l_info = SkillInfos[count];

            int l_random = UnityEngine.Random.Range(-300, 300);
            // The integer Random.Range excludes its maximum, so slot 1 starts at 8000 plus an
            // offset from -300 to 299, giving 7700 to 8299.
            l_info.Cd = 5000 + count * 3000 + l_random;
            l_info.Id = id;
        }

        public void Update(int delta)
        {
            
            foreach (var item in SkillInfos)
            {
                if (item.Id > 0)
                {
                    int l_cd = item.Cd - delta;
                    if (l_cd <= 0)
                    {
                        PlayerJinengTemplate l_tmp = GameConf.Instance.GetPlayerJinengByID(item.Id);
                        // Overshoot is discarded: a countdown of 10 hit by a delta of 16 reloads
                        // to the full CDTime, not CDTime minus 6.
                        l_cd = l_tmp.CDTime;

                        var l_net = (NetEventGameSkillPlay)NetEvent.CreateNetEvent(40010);
                        l_net.m_iParty = this.Party;
                        l_net.m_iSeat = this.SeatId;
                        l_net.m_iJineng = item.Id;
                        // Only camera-cast skills get position fields; direct skills are only
                        // logged before sending.
                        if (l_tmp.jnShifangType == PlayerJnCastType.zhijie)
                        {
                            HLog.Log("直接技能 发送:" + item.Id);
                        }
                        else if(l_tmp.jnShifangType == PlayerJnCastType.camera)
                        {
                            if (GameController.Instance.gamePlayMode == GamePlayMode.eGPM_Snipe ||
                                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_OfflineChallenge ||
                                GameController.Instance.gamePlayMode == GamePlayMode.eGPM_WorldBoss   )
                            {
                                l_net.m_vPositionX = 140;
                            }
                            else
                            {
                                l_net.m_vPositionX = 154;
                            }

                            l_net.m_vPositionZ = 15;
                        }

                        NetEventManager.Instance.SendNetEvent(l_net, null, true);
                    }

                    // Stores either the reduced countdown or the reloaded cooldown.
                    item.Cd = l_cd;
                }
            }
           
        }
    }

    internal class AutoSkillInfo
    {

        internal int Id;
        internal int Cd;
    }
   
}
