/*
 * Displays a URL, after passing it through DealUrl, in an inline web view fitted to the parent
 * UIRoot, and closes that web view whenever the panel is disabled.
 */
using UnityEngine;

public class ActivityShow : MonoBehaviour 
{
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(transform.FindChild("Btn_Close").gameObject).onClick += OnCloseClick;
    }

    void OnOverTime()
    {
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
    }

    public void ShowURL(string url)
    {
        string szUrl = HttpWebResponseUtility.DealUrl(url);

        UIRoot uiRoot = gameObject.transform.parent.gameObject.GetComponent<UIRoot>();
        
        // Width in UI units uses integer math: activeHeight 640 on a 1920x1080 screen gives
        // 640*1920/1080 = 1137.
        int width = uiRoot.activeHeight * Screen.width / Screen.height;

         UIWebView.InlineShowWebPage(szUrl, 0f - width / 2+50, uiRoot.activeHeight / 2 - 128, width - 87, uiRoot.activeHeight - 145);

        
    }

    private void OnCloseClick(GameObject _go)
    {
        transform.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDisable()
    {
        UIWebView.InlineCloseWebPage();
    }
}
