/*
 * Fades a Vignetting effect on this object each time the script is enabled. In yes_JuQing mode the
 * intensity starts at 100, and Update lerps it toward 0.375 over 1.3 seconds of Time.time,
 * snapping to 0.375 once it reaches 0.4 or below. In any other mode, both the effect and this
 * script are disabled.
 */
using UnityEngine;

public class DreamController : MonoBehaviour
{
  public Vignetting vt;
  private float begin;
  private float now;
  private float duration = 1.3f;

  void Start()
  {
  }

  void OnEnable()
  {
    vt = transform.GetComponent<Vignetting>();
    if (vt == null)
    {
      HLog.LogError("DreamController exception");
    }

    if (GameController.Instance.m_JuQingMode == JuQingMode.yes_JuQing)
    {
      vt.enabled = true;
      vt.vignetteIntensity = 100.0f;

    }
    else
    {
      vt.enabled = false;
      this.enabled = false;
    }
    begin = Time.time;

  }

  void Update()
  {
    now = Time.time;
    if (vt.vignetteIntensity > 0.4f)
    {

      vt.vignetteIntensity = Mathf.Lerp(100.0f, 0.375f, (now - begin) / duration);
      if (vt.vignetteIntensity <= 0.4)
      {
        vt.vignetteIntensity = 0.375f;
      }
    }
  }
}
