/*
 * Shows a short-lived floating text effect and then removes it. A caller passes a label to one of
 * the flyHud overloads, which switches the object off and on so that OnEnable runs again and
 * starts the effect. Update then counts elapsed time; once the limit is reached, it clears the
 * label text and destroys the object. With an animation name, the Animation clip's length sets the
 * limit and the clip supplies the motion. Without one, Update moves the object upward itself for
 * DURATION seconds. m_isFx decides whether the "boomback" and trail children are shown.
 */
using UnityEngine;

//Description: The effect of flying text when a monster is killed

internal class HUD_LabelFlash : MonoBehaviour
{
    private const float DURATION = 0.75f; //duration of flying text
    private const float TIME_DELTA = 0.02f; //time of frame moving
    private const float DISTANCE_DELTA = 1.0f; //distance of frame moving

    private TotemUILabel label; //label of flying text
    /// <summary>
    /// Read only in OnEnable, so it must be set before the object is reactivated; it decides
    /// whether the "boomback" child and the trail are visible.
    /// </summary>
    private bool m_isFx;
    private float m_time_count; //time count
    private float m_time_pre; //time memory
    private float m_totalTime; //total time of the animation
    private bool m_start;
    /// <summary>
    /// The "trail_01" child. It is looked up on each flyHud call and stays null until then, so
    /// OnEnable skips it on a first activation that happens without flyHud.
    /// </summary>
    private GameObject tail;

    /// <summary>
    /// Selects the Update branch: true means the animation clip's length sets the lifetime, false
    /// means the object moves itself for DURATION.
    /// </summary>
    private bool m_isUsingAnim = false;
    private string m_animString = string.Empty;

    private readonly string[] HUDFlyFontAnimNames = { "boom_01" };

    /// <summary>
    /// start flying lable hud used anim
    /// </summary>
    /// <param name="lable">lable</param>
    /// <param name="ifFx">isfx</param>
    /// <param name="animName">animName</param>
    public void flyHud(TotemUILabel lable, bool ifFx, string animName)
    {
        // m_time_count is not reset here because the off/on toggle below runs OnEnable, which
        // zeroes it.
        m_isUsingAnim = true;
        m_animString = animName;
        tail = transform.FindChild("trail_01").gameObject;
        tail.SetActiveRecursively(false);

        Animation animation = transform.GetComponent<Animation>();

        if (animation != null)
        {
            if (animation.isPlaying == true)
            {
            }
        }

        // Deactivating first makes the next SetActiveRecursively(true) run OnDisable and then
        // OnEnable even if the object was already active, so the fields set in between take
        // effect.
        gameObject.SetActiveRecursively(false);
        label = lable;
        m_isFx = ifFx;
        m_start = false;
        m_time_pre = Time.time;
        gameObject.SetActiveRecursively(true);

    }

    /// <summary>
    /// Overload without animation: the effect is never fx, so boomback and trail stay hidden, and
    /// Update's manual upward movement is used.
    /// </summary>
    public void flyHud(TotemUILabel lable)
    {
        m_isUsingAnim = false;
        m_animString = string.Empty;
        tail = transform.FindChild("trail_01").gameObject;
        tail.SetActiveRecursively(false);

        gameObject.SetActiveRecursively(false);
        label = lable;
        m_isFx = false;
        m_start = false;
        m_time_count = 0.0f;
        m_time_pre = Time.time;
        gameObject.SetActiveRecursively(true);
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        m_start = false;
        m_time_count = 0;
        // The setup only runs while the transform is active; otherwise m_start stays false and
        // Update does nothing.
        if (transform.active)
        {
            if (transform.FindChild("boomback") != null)
            {
                if (m_isFx == false)
                {
                    transform.FindChild("boomback").active = false;
                }
                else
                {
                    transform.FindChild("boomback").active = true;
                }

            }

            if (tail != null)
            {
                if (m_isFx == false)
                {
                    tail.active = false;
                }
                else
                {
                    tail.active = true;
                }
            }
            Animation animation = transform.GetComponent<Animation>();

            if (animation != null && m_isUsingAnim == true)
            {
                // The lifetime equals the clip length, and a clip of zero length falls back to
                // DURATION (0.75 s) so the object still gets removed.
                m_totalTime = animation.clip.length;
                if (m_totalTime <= float.Epsilon)
                {
                    m_totalTime = DURATION;
                }
                m_start = true;
                animation.wrapMode = WrapMode.Once;
                animation.Play(m_animString);
            }
            else
            {
                m_start = true;
            }
        }
    }

    void Update()
    {
        if (m_start == true)
        {
            if (m_isUsingAnim == true)
            {
                // Once the lifetime has passed, the label is cleared and the object is destroyed
                // immediately; the return keeps this Update from touching it afterwards.
                if (m_time_count >= m_totalTime)
                {
                    label.SetText(new TotemString(string.Empty));
                    gameObject.SetActiveRecursively(false);
                    m_start = false;
                    DestroyImmediate(gameObject);

                    return;
                }

                // In this branch, only the step timestamp is refreshed; the animation does the
                // moving.
                if (Time.time - m_time_pre >= TIME_DELTA)
                {
                    m_time_pre = Time.time;
                }
                m_time_count += Time.deltaTime;
            }
            else
            {
                if (m_time_count >= DURATION)
                {
                    label.SetText(new TotemString(string.Empty));
                    gameObject.SetActiveRecursively(false);
                    m_start = false;
                    DestroyImmediate(gameObject);
                    return;
                }
                // Moves up at most one local unit per frame and only when at least TIME_DELTA
                // (0.02 s) has passed. At 30 fps each frame is about 0.033 s, so it climbs every
                // frame, roughly 22 units over 0.75 s; faster frame rates skip some frames.
                if (Time.time - m_time_pre >= TIME_DELTA && transform != null)
                {
                    Vector3 pos = transform.localPosition;
                    pos.y++;
                    transform.localPosition = pos;
                    m_time_pre = Time.time;
                }
                m_time_count += Time.deltaTime;
            }
        }
    }

    private void OnDisable()
    {
        // 100 is beyond either lifetime, so a stale count can never look like a running effect;
        // OnEnable resets it to 0.
        m_start = false;
        m_time_count = 100.0f;
    }

}
