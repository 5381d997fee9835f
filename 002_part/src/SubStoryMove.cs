/*
 * Sends the NPC to the road position in parameter 1 over a fixed 3.6 seconds. It ends when
 * GameActionMgr reports arrival: it resets the follow NPC to standing, hides and destroys itself,
 * and moves the story on.
 */
using UnityEngine;

class SubStoryMove : SubStory
{
    private float m_stay_time = 0;

    private int m_target_road_pos = 0;

    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);

        base.gameObject.active = true;
        // The handler is removed in EndSubStory, so a later arrival does not end this step again.
        GameActionMgr.Instance.OnArriveDestinationHandler += OnArriveDestination;

        m_target_road_pos = m_param_1;
        m_stay_time = m_param_2;
        const float DURATION = 3.6f;
        m_story_screen.SetNPCMoveTarget(m_target_road_pos, DURATION);
    }

    public override void EndSubStory()
    {
        GameActionMgr.Instance.OnArriveDestinationHandler -= OnArriveDestination;

        m_story_screen.SwitchFollowNPCAnimation(eFixedAnimName.eAnimStand);

        base.gameObject.active = false;
        GameObject.Destroy(this);

        base.EndSubStory();
    }

    private bool OnArriveDestination(object param)
    {
        EndSubStory();
        return true;//trigger only one time.
    }
}
