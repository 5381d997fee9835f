/*
 * A fade step. It takes text by the id in parameter 1, or empty text when that is 0, clears the
 * label and sets the mask to transparent. A coroutine then fades the mask to opaque over 0.5
 * seconds. Next it shows the text, calls NpcDisappear(0), waits 2 seconds, fades the mask back
 * over 0.5 seconds and ends, about 3 seconds in all.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

class SubStoryDisappear : SubStory
{
    private string m_message;

    private TotemUILabel m_message_label;
    private UISprite m_back_sprite;


    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);


        if (m_param_1 == 0)
        {
            m_message = string.Empty;
        }
        else
        {
            m_message = GameConf.Instance.GetRandomTextByID(m_param_1);
        }

        m_message_label = transform.FindChild("message").GetComponent<TotemUILabel>();
        m_message_label.SetText(new TotemString(string.Empty));


        m_back_sprite = transform.FindChild("mask").GetComponent<UISprite>();
        // Without a mask sprite, the fades are skipped but the waits keep the same timing.
        if (m_back_sprite != null)
        {
            Color current_color = m_back_sprite.color;
            current_color.a = 0;
            m_back_sprite.color = current_color;
        }

        base.gameObject.SetActiveRecursively(true);
        StartCoroutine(Disappear());
    }

    public override void EndSubStory()
    {
        // Here the component is only hidden, not destroyed, before the story moves on.
        base.gameObject.SetActiveRecursively(false);

        base.EndSubStory();
    }

    IEnumerator Disappear()
    {
        //应该是个动画的，应该是一个背景从透明到黑色的过程
        if (m_back_sprite != null)
        {

            Color current_color = m_back_sprite.color;
            current_color.a = 1;
            TweenColor.Begin(m_back_sprite.gameObject, 0.5f, current_color);
        }

        // This wait matches the 0.5 second tween, so the text appears once the screen is dark.
        yield return new WaitForSeconds(0.5f);

        m_message_label.SetText(new TotemString(m_message));
        m_story_screen.NpcDisappear(0);
        yield return new WaitForSeconds(2);

        if (m_back_sprite != null)
        {
            Color current_color = m_back_sprite.color;
            current_color.a = 0;
            TweenColor.Begin(m_back_sprite.gameObject, 0.5f, current_color);
        }

        yield return new WaitForSeconds(0.5f);

        EndSubStory();
    }
}
