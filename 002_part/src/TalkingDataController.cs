/*
 * Forwards game analytics to the TalkingData SDK through static methods, each of which does
 * nothing while m_isOpenTalkingData is false. OnStart and OnEnd bracket the session.
 * SetTalkingDataAccount stores the account object that SetTalkingDataLevel later updates, so a
 * level update made before an account is set is dropped. Payments are reported as a charge request
 * and then a success that share an order ID, and missions as a begin followed by a complete or a
 * failure under the same level name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalkingDataController
{
    /// <summary>
    /// Defaults to on and is read on every call, so switching it through OpenTalkingData affects
    /// only calls made afterwards.
    /// </summary>
    private static bool m_isOpenTalkingData = true;
    public static void OnStart(string appID, string ChannelID)
    {
        if (m_isOpenTalkingData)
        {
            TalkingDataGA.OnStart(appID, ChannelID);
        }
    }

    public static bool OpenTalkingData
    {
        get { return m_isOpenTalkingData; }
        set { m_isOpenTalkingData = value; }
    }

    /// <summary>
    /// Stays null until SetTalkingDataAccount runs while reporting is on.
    /// </summary>
    private static TDGAAccount m_account = null;

    public static void OnEnd()
    {
        if (m_isOpenTalkingData)
        {
            TalkingDataGA.OnEnd();
        }
    }

    public static void SetTalkingDataAccount(string uid, string name, AccountType type, int level, Gender gender)
    {
        if (m_isOpenTalkingData)
        {
            m_account = TDGAAccount.SetAccount(uid);
        }
        // The null check skips the setters whenever no account object is held.
        if (m_isOpenTalkingData && m_account != null)
        {
            m_account.SetAccountName(name);
            m_account.SetAccountType(type);
            m_account.SetLevel(level);
            m_account.SetGender(gender);
            // The game-server name is taken from a TotemString built from a fixed id, not from a
            // parameter.
            m_account.SetGameServer(new TotemString(36000076).GetSystemString());
        }
    }

    public static void SetTalkingDataLevel(int level)
    {
        if (m_isOpenTalkingData && m_account != null)
        {
            m_account.SetLevel(level);
        }
    }

    /// <summary>
    /// The same orderID must later be passed to OnTalkingDataChargeSuccess so the two reports
    /// match.
    /// </summary>
    public static void OnTalkingDataChargeRequest(string orderID, string iapID, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        if (m_isOpenTalkingData)
        {
            TDGAVirtualCurrency.OnChargeRequest(orderID, iapID, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
        }
    }

    public static void OnTalkingDataChargeSuccess(string orderID)
    {
        if (m_isOpenTalkingData)
        {
            TDGAVirtualCurrency.OnChargeSuccess(orderID);
        }
    }

    public static void OnTalkingDataPurchase(string item, int itemNum, double priceInVirtualCurrency)
    {
        if (m_isOpenTalkingData)
        {
            TDGAItem.OnPurchase(item, itemNum, priceInVirtualCurrency);
        }
    }

    public static void OnTalkingDataUse(string item, int itemNum)
    {
        if (m_isOpenTalkingData)
        {
            TDGAItem.OnUse(item, itemNum);
        }
    }

    public static void OnTalkingDataBegin(string levelName)
    {
        if (m_isOpenTalkingData)
        {
            TDGAMission.OnBegin(levelName);
        }
    }

    /// <summary>
    /// Pairs with OnTalkingDataBegin, and with OnTalkingDataFailed as the alternative outcome,
    /// through the same levelName.
    /// </summary>
    public static void OnTalkingDataComplete(string levelName)
    {
        if (m_isOpenTalkingData)
        {
            TDGAMission.OnCompleted(levelName);
        }
    }

    public static void OnTalkingDataFailed(string levelName, string cause)
    {
        if (m_isOpenTalkingData)
        {
            TDGAMission.OnFailed(levelName, cause);
        }
    }

    public static void OnTalkingDataEvent(string eventID, Dictionary<string, object> eventData)
    {
        if (m_isOpenTalkingData)
        {
            TalkingDataGA.OnEvent(eventID, eventData);
        }
    }
}
