/*
 * Plays the player animation chosen by parameter 1 and waits parameter 2 seconds. It then hides
 * itself, destroys this component and moves the story on. Unlike SubStoryAnimation, it leaves the
 * follow NPC's animation as it is.
 */
using System.Collections;
using System.Collections.Generic;


using UnityEngine;

class SubStoryPlayerAnimation : SubStory
{
    private float m_delay_time = 0;

    eFixedAnimName m_clip_index = (eFixedAnimName)(-1);


    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);

        base.gameObject.active = true;

        m_clip_index = (eFixedAnimName)m_param_1;
        m_delay_time = m_param_2;

        HLog.LogWarning("SubStoryPlayerAnimation StartSubStory, play animation " + m_clip_index);
        StartCoroutine(PlayAnimation());
    }

    public override void EndSubStory()
    {
        base.gameObject.active = false;
        GameObject.Destroy(this);

        base.EndSubStory();
    }

    IEnumerator PlayAnimation()
    {
        m_story_screen.SwitchPlayerAnimation(m_clip_index);
        yield return new WaitForSeconds(m_delay_time);

        EndSubStory();
    }
}
