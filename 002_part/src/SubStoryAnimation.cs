/*
 * Plays the main NPC animation chosen by parameter 1 and waits parameter 2 seconds. It then resets
 * the follow NPC to standing, hides itself, destroys this component and moves the story on.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

class SubStoryAnimation : SubStory
{
    private float m_delay_time = 0;

    /// <summary>
    /// The value is -1 until StartSubStory sets it from parameter 1.
    /// </summary>
    eFixedAnimName m_clip_index = (eFixedAnimName)(-1);


    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);

        base.gameObject.active = true;

        m_clip_index = (eFixedAnimName)m_param_1;
        m_delay_time = m_param_2;

        HLog.LogWarning("----------------------- play animation " + m_clip_index);
        StartCoroutine(PlayAnimation());
    }

    public override void EndSubStory()
    {
        m_story_screen.SwitchFollowNPCAnimation(eFixedAnimName.eAnimStand);

        base.gameObject.active = false;
        // Destroy takes effect at the end of the frame, so the base EndSubStory below still runs
        // on this component.
        GameObject.Destroy(this);

        base.EndSubStory();
    }

    IEnumerator PlayAnimation()
    {
        m_story_screen.SwitchMainNPCAnimation(m_clip_index);
        yield return new WaitForSeconds(m_delay_time);

        EndSubStory();
    }
}
