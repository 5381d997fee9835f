// Stands in for the TalkingData Game Analytics SDK: TalkingDataGA, TDGAAccount, TDGAMission, TDGAItem,
// TDGAVirtualCurrency. Plain stand-in: nothing is sent; the account keeps the values set. The account type and gender
// enums (AccountType, Gender) are the game's own, so the account takes them as plain enum values.
using System.Collections.Generic;

public static class TalkingDataGA
{
	public static void OnStart(string appID, string channelId) { }
	public static void OnEnd() { }
	public static void OnEvent(string actionId, Dictionary<string, object> parameters) { }
}

public class TDGAAccount
{
	static TDGAAccount s_account;

	public string AccountId { get; private set; }
	public string AccountName { get; private set; }
	public System.Enum Type { get; private set; }
	public int Level { get; private set; }
	public System.Enum AccountGender { get; private set; }
	public string GameServer { get; private set; }

	public static TDGAAccount SetAccount(string accountId)
	{
		if (s_account == null || s_account.AccountId != accountId)
		{
			s_account = new TDGAAccount();
			s_account.AccountId = accountId;
		}
		return s_account;
	}

	public void SetAccountName(string accountName) { AccountName = accountName; }
	public void SetAccountType(System.Enum type) { Type = type; }
	public void SetLevel(int level) { Level = level; }
	public void SetGender(System.Enum gender) { AccountGender = gender; }
	public void SetGameServer(string gameServer) { GameServer = gameServer; }
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { }
	public static void OnCompleted(string missionId) { }
	public static void OnFailed(string missionId, string cause) { }
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { }
	public static void OnUse(string item, int itemNumber) { }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType) { }
	public static void OnChargeSuccess(string orderId) { }
}
