/*
 * Does nothing beyond storing the template, and ends at once so the screen goes straight to the
 * next step.
 */
using UnityEngine;

class SubStoryTask : SubStory
{
    public override void StartSubStory(SubStoryTemplate sub_story_template, StoryScreen story_screen)
    {
        base.StartSubStory(sub_story_template, story_screen);

        EndSubStory();
    }

    public override void EndSubStory()
    {
        base.EndSubStory();
    }
}
