/*
 * Lets the player type a gift code, sends it to the server and turns the server's numeric reply
 * into a message. Awake sets fixed label texts and the close and send handlers. Enabling the panel
 * empties the input field. The send button forwards the typed text, and NotifyExchangeResult maps
 * the result code to a text and shows it.
 */
using UnityEngine;

public class ExchangeCode : EventMonoBehavior 
{
    void Awake()
    {
        UIEventListener.Get(transform.FindChild("Close").gameObject).onClick = OnClose;
        transform.FindChild("EnterCode").GetComponent<TotemUILabel>().SetText(new TotemString(10000531));
        transform.FindChild("TextTips").GetComponent<TotemUILabel>().SetText(new TotemString(10000532));
        transform.FindChild("Click/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000495));

        UIEventListener.Get(transform.FindChild("Click").gameObject).onClick = OnExchangeGiftClick;
    }

    void OnEnable()
    {
        transform.FindChild("InputCodeID").GetComponent<UIInput>().value = string.Empty;
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void OnExchangeGiftClick(GameObject go)
    {
        TotemUILabel testLabel = transform.FindChild("InputCodeID/ID").GetComponent<TotemUILabel>();
        if (null != testLabel)
        {
            string strID = testLabel.GetText();
            if (strID != string.Empty)
            {
                // Empty text is never sent, and the label is cleared only after a send, so a
                // second click sends nothing until new text is entered.
                PNet.pNet.Instance.SendExchangeGiftRequest(strID);
                HLog.LogWarning("   strID : " + strID);
                testLabel.SetText(new TotemString(string.Empty));
            }
        }
    }

    public void NotifyExchangeResult(int result)
    {
        // A result outside 0 to 3 leaves this empty, and the empty string is still passed to
        // ShowMessage.
        string strMessage = string.Empty;
        if (result == 0)
        {//success
            strMessage = GameConf.Instance.GetRandomTextByID(10000534);
        }
        else if (result == 1)
        {//“兑换码已使用”
            strMessage = GameConf.Instance.GetRandomTextByID(10000536);
        }
        else if (result == 2)
        {//not valid
            strMessage = GameConf.Instance.GetRandomTextByID(10000539);

        }
        else if (result == 3)
        {//ERROR
            strMessage = GameConf.Instance.GetRandomTextByID(10000535);
        }

        NotifyScreen.Instance.ShowMessage(strMessage);
    }

    void OnClose(GameObject go)
    {
        gameObject.SetActive(false);
    }
}
