/// <summary>
/// FacebookWrapper.cs
/// Facebookの基本的な処理が入ったラッパークラス
/// 初期化、ログイン、ログアウト、情報取得
/// </summary>
using UnityEngine;
using System;

public class FacebookWrapper
{
    private  const string   AccessToken = ""; //FBUserPageで設定する
    /// <summary>
    /// Becomes true only in InitCallback, after FB.Init reports completion. It is false until then.
    /// </summary>
    public static bool isInit = false;

    private static string lastResponse = string.Empty;
    /// <summary>
    /// Holds the Graph API path used by FBAPI. Callback also checks it for "/picture" to decide
    /// whether a result carries a texture.
    /// </summary>
    private static string ApiQuery = string.Empty;
    private static Texture2D lastResponseTexture;
    public static string DirectRequestTitle = string.Empty;
    public static string DirectRequestMessage = "Herp";
    /// <summary>
    /// Comma-separated recipient IDs. CallAppRequestAsDirectRequest throws ArgumentException while
    /// this is empty.
    /// </summary>
    private static string DirectRequestTo = string.Empty;


    //////////////////////////////////////////////////////////
    //Functions
    //////////////////////////////////////////////////////////
    //初期化
    public static void FBInit()
    {   
        HLog.LogError("~~~~~   FBInit   ~~~~~");
        // InitCallback is registered here, so isInit flips only after the SDK finishes
        // initialising, not when this method returns.
        FB.Init(InitCallback, null);
    }

    //初期化完了時
    static void InitCallback()
    {
        HLog.LogError("~~~FB.Init completed: Is user logged in?" + FB.UserId);
        isInit = true;
    }

    //ログイン
    public static void FBLogin()
    {
        if(null!=DetectLeaks.Instance)
             DetectLeaks.Instance.AddString("~~~~~   FBLogin   ~~~~~ FB.IsLoggedIn : "+FB.IsLoggedIn);
        HLog.LogError("~~~~~   FBLogin   ~~~~~ FB.IsLoggedIn : "+FB.IsLoggedIn);
        // Asks for both the email and publish_actions permissions in one login. The result arrives
        // in LoginCallback.
        FB.Login("email,publish_actions", LoginCallback);
    }

    //ログインの戻り
    static void LoginCallback(FBResult result) {
        // The order of checks matters: an error takes priority, then a login without error that
        // left FB.IsLoggedIn false counts as a cancel, and only otherwise is it a success.
        if(result.Error != null) {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if(!FB.IsLoggedIn) {
            lastResponse = "Login cancelled by Player";
        }
        else {
            lastResponse = "Login was successful!";
        }
        if(null!=DetectLeaks.Instance)
            DetectLeaks.Instance.AddString(lastResponse+"  FB.IsLoggedIn : "+FB.IsLoggedIn);

        HLog.LogError("~~~  LoginCallback  "+lastResponse+"  UserId : "+FB.UserId+ "  IsLoggedIn : "+FB.IsLoggedIn);
        // The UI is updated only when uiAttachment exists. On success the user ID and access token
        // are passed on and s stays empty. On failure a random text for ID 36000145 is shown, if
        // NotifyScreen exists. In both cases the loading circle is hidden.
        if(null!=uiAttachment.Instance)
        {
            string s = string.Empty;
            if(FB.IsLoggedIn)
            {
                uiAttachment.Instance.FacebookLoginSuccess(FB.UserId,FB.AccessToken);
            }
            else
            {
                s = GameConf.Instance.GetRandomTextByID(36000145);
                if(null != NotifyScreen.Instance)
                    NotifyScreen.Instance.ShowMessage(s);
            }

            HLog.LogError("~~~  login_result  "+s);
            uiAttachment.Instance.SetLoadingCirleActive(false);
        }
    }

    //IDの取得
    public static string FBGetUserId()
    {
        HLog.LogError("~~~~~   FB.UserId : "+FB.UserId);
             
        return FB.UserId;
    }
    
    //ログアウト
    public static void FBLogout()
    {   
        HLog.LogError("~~~~~   FBLogout   ~~~~~");
        // When no one is logged in, the call only logs and sends no logout.
        if(FB.IsLoggedIn) {
            FB.Logout();
        }
    }
    
    //グラフAPIサンプル
    public static void FBAPI()
    {
        FB.API(ApiQuery, Facebook.HttpMethod.GET, Callback);
    }
    
    //リクエストダイアログサンプル
    public static void CallAppRequestAsDirectRequest()
    {
        if (DirectRequestTo == string.Empty) {
            throw new ArgumentException("\"To Comma Ids\" must be specificed", "to");
        }
        string title = DirectRequestTitle;
        Facebook.FacebookDelegate callback = Callback;
        // Recipients are split on commas, so "12,34" gives two IDs. The title is read from
        // DirectRequestTitle when the call is made, and the result goes to the shared Callback.
        FB.AppRequest(
            DirectRequestMessage,
            DirectRequestTo.Split(new char[] {','}),
            string.Empty,
            null,
            null,
            string.Empty,
            title,
            callback);
    }

    public static void CallFBGetDeepLink()
    {
        HLog.LogError("~~~~~   CallFBGetDeepLink : ");
        // The method group is cast explicitly to FacebookDelegate before it is passed to
        // GetDeepLink.
        FB.GetDeepLink((Facebook.FacebookDelegate)Callback);
    }


    //コールバック
    static void Callback(FBResult result) { 
        // Clears the texture first, so a picture from an earlier query does not survive a later
        // error or text result.
        lastResponseTexture = null;
        // Some platforms return the empty string instead of null.
        if (!String.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (ApiQuery.Contains("/picture"))
        {
            // This branch checks the shared ApiQuery, not the request that produced the result.
            // App request and deep link results therefore also take it whenever ApiQuery contains
            // "/picture".
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response:\n";
        }
        else
        {
            lastResponse = "Success Response:\n" + result.Text;
        }
    }
}
