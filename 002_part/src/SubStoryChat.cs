/*
 * A dialog step. It shows a head icon: the local player's when parameter 1 is 0, otherwise the
 * matching NPC template's. It also fetches text by the id in parameter 2 and splits it into pages
 * of max_line lines. InitChatMessage shows the first page. Each tap on the back sprite shows the
 * next page, and a tap after the last page clears the label, hides the object and ends the step.
 */
using System;
using System.Collections.Generic;


using UnityEngine;

class SubStoryChat : SubStory
{
    /// <summary>
    /// The number of text lines per page. It is public and is not set in this code.
    /// </summary>
    public int max_line;

    /// <summary>
    /// Index of the next page to hand out. It goes one past the shown page each time a page is
    /// returned.
    /// </summary>
    private int m_current_page = 0;
    private List<string> m_page_messages = new List<string>();


    private UISprite m_npc_head_sprite;
    private TotemUILabel m_chat_label;

        private string m_message;

    private void Awake()
    {
        Transform my_transform = transform;

        m_npc_head_sprite = my_transform.FindChild("npc_icon").GetComponent<UISprite>();
        m_chat_label = my_transform.FindChild("message").GetComponent<TotemUILabel>();

        UIEventListener.Get(my_transform.FindChild("sprite_back").gameObject).onClick = OnTouchAnyWhere;
    }

    public override void EndSubStory()
    {
        m_chat_label.SetText(new TotemString(string.Empty));
        base.gameObject.SetActiveRecursively(false);

        base.EndSubStory();
    }


    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);

        base.gameObject.SetActiveRecursively(true);

        HLog.LogWarning("SubStoryChat roll id " + m_param_1 + ", chat_id " + m_param_2);

		// This stays null when no NPC template matches, and it is passed on as is.
		string head_icon = null;
		if(m_param_1 == 0)
		{
			head_icon = GameController.Instance.GetPlayerHeadIconName(GameController.Instance.LocalPlayer.PNetPlayer.GetHeadPic());
		}
		else
		{
			NPCHeroTemplate npc = GameConf.Instance.GetNPCHeroTemplateByID(m_param_1);
			if(npc != null)
			{
				head_icon = npc.m_HeadPicRes;
			}
			else
			{
				HLog.LogWarning("SubStoryChat StartSubStory, not find match NPCHeroTemplate for id " + m_param_1);
			}
		}

        TotemSpriteHelper.NGUI_SetNormalSpriteInAtlas(m_npc_head_sprite, head_icon);
        m_message = GameConf.Instance.GetRandomTextByID(m_param_2);
        InitChatMessage();
    }


    void OnTouchAnyWhere(GameObject game_object)
    {
        string next_message = NextChatMessage();
        // Null means every page has been shown.
        if (next_message == null)
        {
            EndSubStory();
        }
        else
        {
            m_chat_label.SetText(new TotemString(next_message));
        }
    }

    void InitChatMessage()
    {
        m_current_page = 0;
        //分页函数
        string message = m_message;
        string[] final_message_arr = message.Split('\n');
        m_page_messages.Clear();

        int page_index = 0;
        // For example, 5 lines with max_line 2 give pages at i = 0, 2 and 4: "a\nb\n", "c\nd\n"
        // and "e\n". page_index always equals i / max_line.
        for (int i = 0; i < final_message_arr.Length; i += max_line)
        {
            string page_message = string.Empty; ;
            for (int j = 0; j < max_line; j++)
            {
                int message_index = page_index * max_line + j;
                if (message_index < final_message_arr.Length)
                {
                    page_message = page_message + final_message_arr[message_index] + "\n";
                }
            }

            m_page_messages.Add(page_message);
            page_index++;
        }

        // This shows page 0 and moves m_current_page to 1.
        m_chat_label.SetText(new TotemString(NextChatMessage()));
    }

    string NextChatMessage()
    {
        string ret = null;
        // Once past the last page, the method returns null but still raises the counter.
        if (m_current_page < m_page_messages.Count)
        {
            ret = m_page_messages[m_current_page];
        }
        SetClikTipAniActive();

        m_current_page++;
        return ret;
    }

    void SetClikTipAniActive()
    {
        //添加触碰闪烁动画
        Transform animation_node = transform.FindChild("click_tip");
        if (m_current_page + 1 >= m_page_messages.Count)
        {
            animation_node.gameObject.SetActive(true);
        }
        else
        {
            animation_node.gameObject.SetActive(true);
        }
    }
}
