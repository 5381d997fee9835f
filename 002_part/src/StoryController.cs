/*
 * Keeps the player's story progress: a set of finished story ids restored from a server bitmap, a
 * queue of unlocked but unplayed stories sorted by ascending id, and the story currently playing
 * with its sub-story cursor. Init registers for PVE-win and task-complete events and restores the
 * finished set; InitNewStoryList then fills the queue from templates whose conditions already
 * hold. Events and OnStoryEnd call CheckNewStory to queue the templates that event unlocks.
 * StartStory takes the lowest-id queued story, NextSubStory steps through its sub-stories, and
 * OnStoryEnd records completion, dequeues the story and refreshes quests.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 通过某种判断当前游戏中是否存在新的故事，并且是否有权限进行此故事
public class StoryController  {

    /// <summary>
    /// Story being played; null before StartStory and after OnStoryEnd.
    /// </summary>
    StoryTemplate m_current_story = null;
    /// <summary>
    /// Ids of finished stories, filled from the bitmap in Init and extended by OnStoryEnd.
    /// </summary>
    HashSet<int> m_finished_story_set = new HashSet<int>();
    /// <summary>
    /// Unlocked stories waiting to play, kept in ascending story_id order by InsertNewStory so
    /// index 0 is the one StartStory picks.
    /// </summary>
    List<StoryTemplate> m_new_story_list = new List<StoryTemplate>();
    /// <summary>
    /// Position in m_current_story.sub_story_list of the sub-story last returned; -1 means none
    /// returned yet, so the first NextSubStory call yields index 0.
    /// </summary>
    int m_current_substory_index = -1;


    #region Singleton
    /// <summary>
    /// Created lazily by the Instance getter; the private constructor leaves no other way to obtain
    /// one.
    /// </summary>
    private static StoryController m_instance = null;
    private StoryController()
    {
    }

    public static StoryController Instance
    {
        get
        {
            if (null == m_instance)
            {
                m_instance = new StoryController();
            }
            return m_instance;
        }
    }
    #endregion

    /// <summary>
    /// Needs the local player to be loaded, since InitFinishedStoryList reads its story bitmap.
    /// InitNewStoryList filters against the finished set built here, so it gives correct results
    /// only after this call.
    /// </summary>
    public void Init() {

        RegisterEvent();
        InitFinishedStoryList();

        // Clears any story left from an earlier session; the queue itself is not touched here.
        m_current_story = null;
        m_current_substory_index = -1;        
    }

    // 加入事件的判断
    void RegisterEvent()
    {
        // Handlers are added with += on every Init call, so calling Init twice makes each win or
        // task fire CheckNewStory twice; stories already queued are skipped.
        GameActionMgr.Instance.OnPVEWinTimesHandler += OnPveWin;
        GameActionMgr.Instance.OnTaskCompleteHandler += OnTaskComplete;
    }


    /// <summary>
    /// Event handler: the parameter must be a boxed int PVE level id, otherwise the cast throws.
    /// </summary>
    bool OnPveWin(object param)
    {
        int pve_id = (int)param;
        CheckNewStory(STORY_CONDITION.PVE_LEVEL, pve_id);
        HLog.LogWarning("---StoryController OnPveWin " + pve_id);
        return true;
    }


    /// <summary>
    /// Same flow as OnPveWin, but matches templates whose condition is a completed task id.
    /// </summary>
    bool OnTaskComplete(object param)
    {
        int task_id = (int)param;
        CheckNewStory(STORY_CONDITION.TASK, task_id);
        HLog.LogWarning("---StoryController OnTaskComplete " + task_id);
        return true;
    }

    /// <summary>
    /// Records that story_id has ended, clears the current story and triggers quest and action
    /// updates.
    /// </summary>
    public void OnStoryEnd(int story_id)
    {
        // Queues the stories whose condition is this story id; they are inserted in id order
        // alongside the stories already waiting.
        CheckNewStory(STORY_CONDITION.STORY, story_id);

        m_finished_story_set.Add(story_id);
        // Removes the object set by StartStory rather than looking up story_id; with nothing
        // current, Remove leaves the list unchanged.
        m_new_story_list.Remove(m_current_story);
        m_current_story = null;
        m_current_substory_index = -1;

        // 任务刷新
		uiQuestMgr.Instance.storyEndRefrashCanAccept(story_id);
		uiQuestMgr.Instance.AcceptQuest();


        // 故事完成全民任务检查
        GameActionMgr.Instance.PostTotemAction(eCompleteType.eStoryEnd, story_id);
        HLog.LogWarning("---StoryController OnStoryEnd " + story_id);
    }

    /// <summary>
    /// True when at least one unlocked story is queued, which includes the story currently playing
    /// until OnStoryEnd removes it.
    /// </summary>
    public bool HasNewStory()
    {
        bool has_new_story = false;
        if (m_new_story_list.Count > 0)
        {
            has_new_story = true; 
        }
        return has_new_story;
    }



    /// <summary>
    /// Scans every template; a match needs both the condition type and parameter to equal the
    /// event, and the story must not be finished. Already-queued stories are not inserted again.
    /// </summary>
    bool CheckNewStory(STORY_CONDITION condition_type, int condition_value)
    {
        bool find_new = false;
        for (int i = 0; i < GameConf.Instance.m_conf_story_template.m_story_templates.Length; i++)
        {
            StoryTemplate story = GameConf.Instance.m_conf_story_template.m_story_templates[i];
            // Example: a win on PVE level 7 queues every unfinished template with condition
            // PVE_LEVEL and condition_param 7; a STORY template with param 7 is not matched
            // because the condition type differs.
            if (story.condition == condition_type && story.condition_param == condition_value && !IsFinishedStory(story.story_id) && !m_new_story_list.Contains(story))
            {
                InsertNewStory(story);
                find_new = true;
            }
        }
        return find_new;
    }


    public StoryTemplate GetCurrentStory() {
        return m_current_story;
    }

    
    /// <summary>
    /// Takes the lowest-id queued story without removing it from the queue and resets the sub-story
    /// cursor; the queue must not be empty, since the log line reads story_id.
    /// </summary>
    public void StartStory() {

        m_current_story = NextNewStory();
        m_current_substory_index = -1;

        HLog.LogWarning("------- StoryController start new story, id " + m_current_story.story_id);
        // The story is mirrored into GameController only when that instance exists.
        if (null != GameController.Instance)
        {
            GameController.Instance.CurrentStory = m_current_story;
        }
    }


    // 一个故事结束时，停止
    public void EndStory() {
        // Only reports the current story id to the server; the controller's own state is cleared
        // later by OnStoryEnd.
        HLog.LogError("storyEnd story id = " + m_current_story.story_id);
        PNet.pNet.Instance.SendStoryStepRequest(m_current_story.story_id);
    }

    /// <summary>
    /// Advances the cursor and returns the sub-story at it, or null when no story is current or the
    /// list is exhausted. Example with three sub-stories: calls return items 0, 1 and 2, then null,
    /// and the cursor keeps growing so later calls also return null.
    /// </summary>
    public SubStoryTemplate NextSubStory() {        

        SubStoryTemplate sub_story = null;
        if (m_current_story != null)
        {
            m_current_substory_index++;
            if (m_current_substory_index >= 0 && m_current_substory_index < m_current_story.sub_story_list.Count)
            {
                sub_story = m_current_story.sub_story_list[m_current_substory_index];
            }
        }

        if (sub_story != null)
        {
            HLog.LogWarning("------------------ next substory " + sub_story.type);
        }
        else
        {
            HLog.LogWarning("---------------------- next substory is null");
        }


        return sub_story;
    }


    /// <summary>
    /// Plain membership test on the finished set; unknown ids count as unfinished.
    /// </summary>
    public bool IsFinishedStory(int story_id)
    {
        bool is_finished = true;
        if (m_finished_story_set.Contains(story_id))
        {
            is_finished = true;
        }
        else
        {
            is_finished = false;
        }
        return is_finished;
    }


    /// <summary>
    /// Rebuilds the finished set from the player's bitmap: bit j of word i marks the template at
    /// index i*32+j as finished.
    /// </summary>
    void InitFinishedStoryList()
    {
        m_finished_story_set.Clear();

        int[] bitmaps = GameController.Instance.LocalPlayer.PNetPlayer.GetStoryBitmap();


        
        
        for (int i = 0; i < bitmaps.Length; i++)
        {
            int value = bitmaps[i];
            HLog.LogWarning("StoryController InitFinishedstory bitmap " + value);

            int mask = 1;
            // Example: bitmaps {5, 1} sets bits 0 and 2 of word 0 and bit 0 of word 1, marking
            // template indices 0, 2 and 32.
            for (int j = 0; j < 32; j++ )
            {
                
                int bit = value & mask;
                // Compared with zero rather than tested for a positive value because at j = 31 the
                // mask is the sign bit and the masked value is negative.
                if (bit != 0)
                {
                    int index = i * 32 + j;
                    StoryTemplate story = GameConf.Instance.GetStoryTemplateByIndex(index);
                    // A set bit with no matching template is only logged.
                    if (null != story)
                    {
                        m_finished_story_set.Add(story.story_id);
                        HLog.LogWarning("StoryController InitFinishedstory, Finished story id " + story.story_id);
                    }
                    else
                    {
                        HLog.LogWarning("not find story template by index " + index);
                    }
                }

                mask = mask << 1;
            }
        }
    }





    /// <summary>
    /// Refills the queue from scratch with every unfinished template whose condition is already
    /// met; relies on the finished set built by Init.
    /// </summary>
    public void InitNewStoryList()
    {
        m_new_story_list.Clear();

        for (int i = 0; i < GameConf.Instance.m_conf_story_template.m_story_templates.Length; i++ )
        {
            StoryTemplate story = GameConf.Instance.m_conf_story_template.m_story_templates[i];
            if (IsActiveStory(story) && !IsFinishedStory(story.story_id))
            {
                InsertNewStory(story);
            }
        }
    }


    // 查询此故事的条件是否已经满足
    bool IsActiveStory(StoryTemplate story)
    {
        // Null templates count as inactive.
        if (null == story)
        {
            return false;
        }

        bool active = false;
        switch (story.condition)
        {
            // Active when the dictionary returned by PNet contains the level id.
            case STORY_CONDITION.PVE_LEVEL:
                
                int pve_id = story.condition_param;

                if (PNet.pNet.Instance.GetPVEDic().ContainsKey(pve_id))
                {
                    active = true;
                }

                break;

            // Chained story: active once the referenced story id is in the finished set.
            case STORY_CONDITION.STORY:
                int story_id = story.condition_param;
                if (IsFinishedStory(story_id))
                {
                    active = true;
                }
                break;

            case STORY_CONDITION.TASK:
                int task_id = story.condition_param;
                if (uiQuestMgr.Instance.IsFinishedQuest(task_id))
                {
                    active = true;
                }
                break;

            // A template with condition UNKNOWN has no prerequisite and is active at once.
            case STORY_CONDITION.UNKNOWN:
                active = true;
                break;
           
            default:
                active = false;
                HLog.LogWarning("StoryController IsActiveStory, no match Story_Condition for " + story.condition);
                break;
        }

        return active;
    }

    // 插入一个新的故事，根据故事的id进行排序
    int InsertNewStory(StoryTemplate new_story)
    {
        // Returns the index the story was inserted at, or -1 when it was appended at the end or
        // new_story is null.
        int index = -1;

        if (null != new_story)
        {
            int i = 0;
            for (; i < m_new_story_list.Count; i++)
            {
                StoryTemplate story = m_new_story_list[i];
                // Strict less-than places a new story after any existing entry with the same id.
                if (new_story.story_id < story.story_id)
                {
                    m_new_story_list.Insert(i, new_story);
                    index = i;
                    break;
                }
            }

            // Reaching the end of the loop means no larger id was found, so the story goes last;
            // an empty list lands here too.
            if (i == m_new_story_list.Count)
            {
                m_new_story_list.Add(new_story);
            }
        }
        return index;
    }

    /// <summary>
    /// Peeks at the head of the queue without removing it; null when the queue is empty.
    /// </summary>
    StoryTemplate NextNewStory()
    {
        
        if (m_new_story_list.Count > 0)
        {
            return m_new_story_list[0];
        }
        return null;
    }

}
