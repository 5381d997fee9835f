using UnityEngine;

/// <summary>
/// A HUD element that floats over a unit in the battle scene: every frame the target is projected
/// through the scene camera to the viewport and back out through the UI camera. It removes itself
/// when the target is gone.
/// </summary>
public class HUD_SoldierDynamicUI : EventMonoBehavior
{
    public Transform target;

    private Transform myTran;
    private Camera uiCamera;

    private void Start()
    {
        myTran = transform;
        uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }

    private void LateUpdate()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }
        Camera sceneCamera = Camera.mainCamera;
        if (sceneCamera == null || uiCamera == null)
        {
            return;
        }
        Vector3 pos = sceneCamera.WorldToViewportPoint(target.position);
        pos = uiCamera.ViewportToWorldPoint(pos);
        pos.z = 0f;
        myTran.position = pos;
        Vector3 localPosition = myTran.localPosition;
        localPosition.z = 0f;
        myTran.localPosition = localPosition;
    }
}
