/*
 * Shows one modal text popup, reached through a static instance, in one of two layouts: a lone
 * dismiss button, or confirm and cancel buttons where confirm calls a named method on a receiver
 * object. The pop_camera object is kept on while the dialog is active and turned off when it
 * closes or is disabled. On enable the dialog hides itself again if a ReloginDialog is showing.
 */
using UnityEngine;
using PNet;

public class MessageDialog : MonoBehaviour
{
    public UnityEngine.GameObject pop_camera;

    // Singleton instance
    private static MessageDialog m_instance = null;

    private GameObject m_ReceiverObj;
    private string m_confirm_name = string.Empty;

    /// <summary>
    /// Returns whatever Awake stored; before that it logs an error and still returns null.
    /// </summary>
    public static MessageDialog Instance
    {
        get
        {
            if (null == m_instance)
            {
                HLog.LogError("MessageDialog is not init ... ");
            }
            return m_instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        m_instance = this;
        transform.Find("message").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));

        transform.Find("Button/tips").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.ConfirmString));

        transform.Find("Confirm_Btn/tips").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.ConfirmString));

        transform.Find("Cancel_Btn/tips").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.CancelString));



        UIEventListener.Get(transform.FindChild("Button").gameObject).onClick += OnClickAnywhere;

      
        UIEventListener.Get(transform.FindChild("Confirm_Btn").gameObject).onClick = OnConfirmClick;
        UIEventListener.Get(transform.FindChild("Cancel_Btn").gameObject).onClick = OnCancelClick;

        // Deactivation comes last, after the instance and handlers are registered; Awake runs only
        // once the object has been active, so Instance is set only after that.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Captions are written again on every enable, so they take GlobalDef's values at that
        // time.
        transform.Find("Button/tips").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.ConfirmString));
        transform.Find("Confirm_Btn/tips").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.ConfirmString));
        transform.Find("Cancel_Btn/tips").GetComponent<TotemUILabel>().SetText(new TotemString(GlobalDef.CancelString));

        UnityEngine.GameObject dia_obj = GameObject.Find("ReloginDialog");
        if (dia_obj != null && dia_obj.activeSelf)
        {
            //当前的 ReloginDialog 如果也要展示，当前的dialog_obj不展示
            gameObject.SetActive(false);
        }

        //分情况
        if (ReloginDialog.Instance != null && ReloginDialog.Instance.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        pop_camera.SetActive(true);
    }

    public void Show(string message)
    {
        ReloginDialog.CloseOtherPopScreen();

        transform.Find("message").GetComponent<TotemUILabel>().SetText(new TotemString(message));
        gameObject.SetActive(true);

        pop_camera.SetActive(true);

        SetButtonIsActive(true);
        
    }

    public void OnDisable()
    {
        pop_camera.SetActive(false);
    }

    public void Show(string message, EMESSAGEDIALOG dialog_type, GameObject click_receiver, string confirm_name)
    {
        // Show(message) first picks the single-button layout. Only SELECT_BOX then switches to
        // confirm and cancel and stores the receiver and method name; other types leave the stored
        // fields as they were.
        Show(message);
        if (dialog_type == EMESSAGEDIALOG.SELECT_BOX)
        {
            m_confirm_name = confirm_name;
            m_ReceiverObj = click_receiver;
            SetButtonIsActive(false);
        }
    
    }

    private void OnClickAnywhere(GameObject obj)
    {
        ClosState();
    }

    private void OnConfirmClick(GameObject go)
    {
        ClosState();
        // SendMessage calls the method named m_confirm_name on the receiver's components, after
        // the dialog has already closed.
        m_ReceiverObj.SendMessage(m_confirm_name);

    }

    private void OnCancelClick(GameObject go)
    {
        ClosState();
    }

    /// <summary>
    /// true shows only Button; false hides it and shows Confirm_Btn and Cancel_Btn.
    /// </summary>
    private void SetButtonIsActive(bool value)
    {
        transform.Find("Button").gameObject.SetActive(value);
        transform.Find("Confirm_Btn").gameObject.SetActive(!value);
        transform.Find("Cancel_Btn").gameObject.SetActive(!value);
    }     

    //恢复当前状态
    private void ClosState()
    {
        transform.Find("message").GetComponent<TotemUILabel>().SetText(new TotemString(string.Empty));
        gameObject.SetActive(false);
        pop_camera.SetActive(false);
        
        HLog.LogError("Set PopCamera false1");
    }


    void Update()
    {
        // While the dialog is showing, the camera is turned back on if anything else switched it
        // off.
        if (gameObject.activeSelf && !pop_camera.activeSelf)
        {
            pop_camera.SetActive(true);
        }
    }
}
