// Stands in for NGUI's UICamera: the camera component that turns touches into UI event messages sent to the touched
// object. There is no touch input here: Click, Press and Notify deliver the same messages for the Player's commands.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    /// <summary>-1 left mouse button, -2 right, -3 middle, 0 and up a finger.</summary>
    public static int currentTouchID = -1;
    public static UICamera current;
    public static Camera currentCamera;
    public static GameObject hoveredObject;
    public static GameObject lastClickedObject;
    static GameObject mSelected;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The object with the input focus; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    /// <summary>Sends a UI event message to the object if it is active.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>A press on the object (OnPress(true)) or its release (OnPress(false)) by the left button.</summary>
    public static void Press(GameObject go, bool pressed)
    {
        Begin(go);
        Notify(go, "OnPress", pressed);
    }

    /// <summary>A left-button click on the object, as a tap delivers it: OnPress(true), OnPress(false), OnClick.
    /// Returns false when the object is inactive or its button is disabled, as NGUI's ray would not hit it.</summary>
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return false;
        Begin(go);
        hoveredObject = go;
        Notify(go, "OnPress", true);
        selectedObject = go;
        Notify(go, "OnPress", false);
        lastClickedObject = go;
        Notify(go, "OnClick", null);
        return true;
    }

    static void Begin(GameObject go)
    {
        currentTouchID = -1;
        if (current == null) current = (UICamera)Object.FindObjectOfType(typeof(UICamera));
        if (current != null) currentCamera = current.cachedCamera;
    }
}
