/*
 * Gives a warning panel with two buttons. Awake wires the buttons to this script's handlers if
 * they exist, and Start fills the three labels from numbered text IDs. Restart asks the current
 * activity to run "RunInBackGround" when an activity is present. Continue destroys the whole
 * panel, so the panel is a one-shot object.
 */
using UnityEngine;

public class Check_Memory : MonoBehaviour
{

    void Awake()
    {
        // Each button is looked up by child name and wired only when found, so a prefab without
        // one of them still loads; Start, by contrast, expects all three label paths to exist.
        Transform restart = transform.FindChild("Restart_Btn");
        if (restart != null)
        {
            UIEventListener.Get(restart.gameObject).onClick = this.OnRestart;
        }

        Transform cont = transform.FindChild("Continue_Btn");
        if (cont != null)
        {
            UIEventListener.Get(cont.gameObject).onClick = this.OnContinue;
        }

    }

    // Use this for initialization
    void Start()
    {

        transform.FindChild("Warning").GetComponent<TotemUILabel>().SetText(new TotemString(10001475));
        transform.FindChild("Restart_Btn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001476));
        transform.FindChild("Continue_Btn/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10001477));

    }

    private void OnRestart(GameObject go)
    {


        if (uiAttachment.Instance.CurrentActivity != null)
        {
            uiAttachment.Instance.CurrentActivity.Call("RunInBackGround");
        }

    }

    private void OnContinue(GameObject go)
    {

        Destroy(gameObject);

    }




}
