/*
 * Base for story steps. StartSubStory copies the template's type and two parameters and keeps the
 * screen. EndSubStory asks the screen for the next step, so subclasses call the base end when they
 * finish.
 */
using UnityEngine;


public abstract class SubStory : EventMonoBehavior
{
    protected StoryScreen m_story_screen;

    protected SUB_STORY_TYPE m_type;
    protected int m_param_1;
    protected int m_param_2;


    protected virtual void Init(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        m_type = sub_story_template.type;
        m_param_1 = sub_story_template.param_1;
        m_param_2 = sub_story_template.param_2;

        m_story_screen = story_screen;
    }


    public virtual void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        Init(sub_story_template, story_screen);
    }

    public virtual void EndSubStory()
    {
        m_story_screen.NextSubStory();
    }
}
