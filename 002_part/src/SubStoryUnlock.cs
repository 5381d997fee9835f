/*
 * Adds nothing to SubStory, so it keeps the base start and end.
 */
using UnityEngine;

class SubStoryUnlock : SubStory
{
}
