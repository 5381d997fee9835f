/*
 * Fills a mail detail panel from the mail held in CurMail. A caller sets CurMail and then calls
 * setMailDetail, which acts only when the mail has a non-empty hash. It blanks the message label,
 * shows the sender, writes a date and time derived from the mail's expiry, and hides the item
 * icons. OnEnable looks up the child objects and attaches the Done and Get handlers. The item list
 * is found only there, so a call before the first enable skips the icons.
 */
using UnityEngine;

public class MailDetailScreen : EventMonoBehavior
{
    /// <summary>
    /// Starts as an empty mail, so CurMail and setMailDetail have an object to read before any mail
    /// is assigned.
    /// </summary>
    PNet.HiccupMailInfo m_curMail = new PNet.HiccupMailInfo();
    private GameObject m_detail = null;
    private GameObject m_From = null;
    private GameObject m_itemList = null;

    private void Awake()
    {
        //From
        transform.FindChild("From").GetComponent<TotemUILabel>().SetText(new TotemString(10000115));
        //Get
        transform.FindChild("Get/Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000116));

        transform.FindChild("Label").GetComponent<TotemUILabel>().SetText(new TotemString(10000114, Color.white));
        transform.FindChild("Title").GetComponent<TotemUILabel>().SetText(new TotemString(10000008, Color.blue));
    }
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        m_detail = transform.FindChild("Detail").FindChild("MSG").gameObject;
        m_From = transform.FindChild("From").gameObject;
        m_itemList = transform.FindChild("ItemList").gameObject;

        UIEventListener.Get(transform.FindChild("Done").gameObject).onClick += OnCloseClick;
        UIEventListener.Get(transform.FindChild("Get").gameObject).onClick += OnGetClick;
    }

    public PNet.HiccupMailInfo CurMail
    {
        get { return m_curMail; }
        set { m_curMail = value; }
    }

    public void setMailDetail()
    {
        // Re-fetched here, so the two labels work even before OnEnable has run.
        m_detail = transform.FindChild("Detail/MSG").gameObject;
        m_From = transform.FindChild("From").gameObject;

        HLog.Log("------cur mailHash = " + m_curMail.mailHash);

        // A null or empty hash leaves every label as it was.
        if (m_curMail.mailHash != null  && m_curMail.mailHash != string.Empty)
        {
            if (m_detail != null)
            {
                string szLang = string.Empty;
                m_detail.GetComponent<TotemUILabel>().SetText(new TotemString(szLang));
            }

            if (m_From != null)
            {
                HLog.Log("m_curMail.fromPlayerName = " + m_curMail.fromPlayerName);
                // An empty sender name falls back to the same fixed text Awake puts on this label.
                if (m_curMail.fromPlayerName != string.Empty)
                {
                    m_From.GetComponent<TotemUILabel>().SetText(new TotemString(m_curMail.fromPlayerName));
                }
                else
                {
                    m_From.GetComponent<TotemUILabel>().SetText(new TotemString(10000115));
                }
            }

            GetTime();
            setEachItem();
        }

    }

    private void OnCloseClick(GameObject go)
    {
        gameObject.SetActiveRecursively(false);
    }

    private void OnGetClick(GameObject go)
    {
    }

    /// <summary>
    /// Subtracts the seconds between the mail's expiry and server time from the local clock,
    /// borrowing across the minute, hour and day fields by hand. Example: on March 2 at 10:05 with
    /// 271200 seconds (3 days 3 hours 20 minutes), minutes 5-20 borrow to 45 and hour 9. Hours 9-3
    /// give 6, and days 2-3 give -1. The month steps back to 2, and getNewDay gives 28-1 = 27 in a
    /// year not divisible by 4, so the label shows FEB 27, 6:45 AM.
    /// </summary>
    private void GetTime()
    {        
        string shortTime1 = System.DateTime.Now.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        HLog.Log("shortTime1 = " + shortTime1);

        int curMonth = System.DateTime.Now.Month;
        // Takes the middle field of the month/day/year date built above, which is the day.
        shortTime1 = shortTime1.Substring(shortTime1.IndexOf("/") + 1);
        shortTime1 = shortTime1.Remove(shortTime1.IndexOf("/"));

        HLog.Log("shortTime2 = " + shortTime1);

        int curDay = int.Parse(shortTime1);

        int curHour = System.DateTime.Now.Hour;
        int curMin = System.DateTime.Now.Minute;

        int leftTime = GetLeftTime(m_curMail.TimeOutDate);
        int hisDays = 0;
        int hisHours = 0;
        int hisMin = 0;
        // A zero difference leaves all three offsets at zero, so the current local time is shown.
        if (leftTime > 0)
        {
            System.TimeSpan ts = new System.TimeSpan(0, 0, 0, leftTime);
            hisDays = ts.Days;
            hisHours = ts.Hours;
            hisMin = ts.Minutes;
        }

        curMin -= hisMin;
        if(curMin < 0)
        {
            curMin = 60 + curMin;
            curHour -= 1;
        }

        curHour -= hisHours;
        if (curHour < 0)
        {
            curHour = 24 + curHour;
            curDay -= 1;
        }

        curDay -= hisDays;
        if (curDay < 0)
        {
            curMonth -= 1;
            // Stepping back from January wraps to December; the year itself is neither shown nor
            // changed.
            if (curMonth < 1)
                curMonth = 12;
            curDay = getNewDay(curMonth, curDay);
        }
        
        string strMonth = string.Empty;

        switch (curMonth)
        {
            case 1:
                strMonth = "JAN";
                break;
            case 2:
                strMonth = "FEB";
                break;
            case 3:
                strMonth = "MAR";
                break;
            case 4:
                strMonth = "APR";
                break;
            case 5:
                strMonth = "MAY";
                break;
            case 6:
                strMonth = "JUNE";
                break;
            case 7:
                strMonth = "JULY";
                break;
            case 8:
                strMonth = "AGU";
                break;
            case 9:
                strMonth = "SEP";
                break;
            case 10:
                strMonth = " OCT";
                break;
            case 11:
                strMonth = "NOV";
                break;
            case 12:
                strMonth = "DEC";
                break;
            default:
                strMonth = string.Empty;
                break;
        }

        string szHour = string.Empty;
        string szMin = curMin.ToString();
        string strB = "AM";
        // Hours 0 to 12 keep their number and read AM; hours 13 to 23 lose 12 and read PM, so 15
        // shows as 3 PM.
        if (curHour <= 12)
        {
            szHour = curHour.ToString();
            strB = "AM";
        }
        else
        {
            strB = "PM";
            szHour = (curHour - 12).ToString();
        }

        Transform timeTransform = transform.FindChild("Time");
        TotemUILabel label = timeTransform.GetComponent<TotemUILabel>();
        label.SetText(new TotemString(strMonth + " " + curDay + ", " + szHour + ":" + szMin + " " + strB));
    }

    private void setEachItem()
    {
        // The five slots Item0 to Item4 are hidden on every call, and nothing here shows them
        // again.
        for (int i = 0; i < 5; ++i)
        {
            if (m_itemList != null)
            {
                HLog.Log("--------------000000000000000000");
                GameObject itemBG = m_itemList.transform.FindChild("Item" + i).gameObject;
                if (itemBG != null)
                {
                    itemBG.transform.FindChild("item").gameObject.SetActiveRecursively(false);
                }
            }
        }
    }

    private int getNewDay(int Month, int day)
    {
        // day is zero or negative when called, so the result counts back from the end of Month;
        // April with -2 gives 30 - 2 = 28. A Month outside 1 to 12 returns 0.
        int newestDay = 0;
        switch (Month)
        {
            case 1:
            case 3:
            case 5:
            case 7:
            case 8:
            case 10:
            case 12:
                newestDay = 31 + day;
                break;
            case 4:
            case 6:
            case 9:
            case 11:
                newestDay = 30 + day;
                break;
            case 2:
                if (System.DateTime.Now.Year % 4 == 0)
                    newestDay = 29 + day;
                else
                    newestDay = 28 + day;
                break;
        }
        return newestDay;
    }

    private int GetLeftTime(int expire_time)
    {
        int currentTime = GameController.Instance.GetCurrentGatewayServerTime();

        // The absolute difference makes the value non-negative whether the expiry is ahead of or
        // behind server time; GetTime treats it as seconds.
        return Mathf.Abs(expire_time - currentTime);
    }

}
