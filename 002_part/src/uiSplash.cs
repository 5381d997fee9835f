/*
 * Drives the startup splash screen. Start leaves PopScreen's MessageDialog inactive and starts
 * DelayBegin, which waits a frame, initialises VersionManager and logs the screen resolution.
 * Update polls until VersionManager has its XML and Android assets and uiAttachment exists, then
 * shows the login screen once. StartConfigDownload fetches a config asset bundle while TimeOut
 * cycles lag tips until OnLoaded stops it. On success it loads the four config assets into
 * uiAttachment, applies player preferences, initialises NetController and shows login; on failure
 * it reports UI_ERROR_DOWNLOAD.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Reflection;

[Obfuscation(Exclude = true)]
public class uiSplash : MonoBehaviour
{
    /// <summary>
    /// Set by Update so its login branch runs only once.
    /// </summary>
    bool m_startDownloadConfig = false;

    public GameObject m_circle;

    /// <summary>
    /// Set false when a download starts and true by OnLoaded; TimeOut checks it.
    /// </summary>
    bool Loaded;

    [Obfuscation(Exclude = true)]
    void Start()
    {
        GameObject p = GameObject.Find("PopScreen");
        if (p != null)
        {
            Transform fail = p.transform.Find("MessageDialog");
            if (fail != null)
            {
                // Toggling on and then off leaves the dialog inactive whatever its earlier state.
                fail.gameObject.SetActive(true);
                fail.gameObject.SetActive(false);
            }
        }
        StartCoroutine(DelayBegin());
    }

    IEnumerator DelayBegin()
    {
        // Yielding a plain value resumes on the next frame.
        yield return 1;
        HLog.Log("Hello uiSplash Started!");
        VersionManager.Instance.Init();
        Resolution Curresolution = Screen.currentResolution;
        HLog.Log(string.Format("CurResolution width:{0},height:{1},rate:{2}", Curresolution.width, Curresolution.height, Curresolution.refreshRate));
    }

    void SetLoadingCirleActive(bool active_value)
    {
        if (m_circle != null)
        {
            m_circle.SetActive(active_value);
            (m_circle.transform.parent.FindChild("PopScreenCamera")).gameObject.SetActiveRecursively(active_value);
        }
    }

    IEnumerator StartConfigDownload(string config_name)
    {
        yield return 2;
        Loaded = false;
        SetLoadingCirleActive(true);
        
        // Started by name so OnLoaded can stop it with StopCoroutine(string).
        StartCoroutine("TimeOut");
        WWW www = VersionManager.Instance.InstanceWWW(config_name);

        uiAttachment.Instance.SetLoadingCirleActive(true);
        // Suspends until the request completes or fails.
        yield return www;
        
        // Runs before the result is checked, so lag tips stop on success and failure alike.
        OnLoaded();

        if (www.isDone && string.IsNullOrEmpty(www.error) && www.assetBundle != null)
        {
            if (uiAttachment.Instance != null)
            {
                // Each load is awaited before the next starts, and all four results go to
                // ResetGameConfig together.
                AssetBundleRequest conf_r1 = www.assetBundle.LoadAsync(("GameConf").ToLower(), typeof(Conf));
                yield return conf_r1;

                AssetBundleRequest conf_r2 = www.assetBundle.LoadAsync(("GameConf2").ToLower(), typeof(Conf2));
                yield return conf_r2;

                AssetBundleRequest conf_r3 = www.assetBundle.LoadAsync(("GameConf3").ToLower(), typeof(Conf3));
                yield return conf_r3;

                AssetBundleRequest conf_r4 = www.assetBundle.LoadAsync(("GameConf4").ToLower(), typeof(Conf4));
                yield return conf_r4;
                uiAttachment.Instance.ResetGameConfig(conf_r1.asset as Conf, conf_r2.asset as Conf2, conf_r3.asset as Conf3, conf_r4.asset as Conf4);

                // Unload(false) releases the bundle but keeps the already loaded config objects
                // alive.
                www.assetBundle.Unload(false);

                PlayerPreferences.Instance.ReadData();
                PlayerPreferences.Instance.ApplySetting();

                NetController.Init();

                uiAttachment.Instance.LoginScreenShow(true);
                uiAttachment.Instance.SetLoadingCirleActive(false);
            }
        }
        else if (www.error != null)
        {
            HLog.LogError("StartScreen Download Game Config Error!!! From:" + www.url + " Error: " + www.error);
            if (uiAttachment.Instance != null)
                uiAttachment.Instance.OnGameEndTimeOut((int)(HSHErrType.UI_ERROR_DOWNLOAD));
        }
        else
        {
            // Reached when error is null but the request isn't done or has no bundle. Only the
            // null-bundle case is logged, but both report UI_ERROR_DOWNLOAD.
            if (www.assetBundle == null)
            {
                HLog.LogError("StartScreen Download Game Config Error!!! From:" + www.url + " Error: AB Null");
            }
            if (uiAttachment.Instance != null)
                uiAttachment.Instance.OnGameEndTimeOut((int)(HSHErrType.UI_ERROR_DOWNLOAD));
        }
    }

    void OnLoaded()
    {
        Loaded = true;
        StopCoroutine("TimeOut");
        // Looks up LoginNotifScreen under PopScreen by name on every call.
        LoginNotifyScreen tos = ((GameObject.Find("PopScreen").transform.FindChild("LoginNotifScreen").transform).GetComponent<LoginNotifyScreen>());

        if (tos != null)
            tos.StopShow();
    }

    IEnumerator TimeOut()
    {
        // After LagDelay seconds without a load, shows one tip per second until the coroutine is
        // stopped.
        yield return new WaitForSeconds(VersionManager.Instance.LagDelay);
        if (!Loaded)
        {
            int index = 0;
            while (true)
            {
                LoginNotifyScreen tos = ((GameObject.Find("PopScreen").transform.FindChild("LoginNotifScreen").transform).GetComponent<LoginNotifyScreen>());
                List<string> lags = VersionManager.Instance.LagTips;
                if (lags.Count > 0)
                {
                    // Cycles through the tips; for example, with 3 tips, index 4 shows tip 1.
                    int tmp = index % lags.Count;
                    if (tos != null)
                        tos.ShowMessageWithoutTimeOut(lags[tmp], Color.yellow);
                }
                yield return new WaitForSeconds(1);
                index++;
            }
        }
    }

    public void Update()
    {
        // All four conditions must hold. m_startDownloadConfig and resetting androidAssetOK both
        // keep this branch from firing again.
        if (VersionManager.Instance.XmlLoaded && uiAttachment.Instance != null && !m_startDownloadConfig && VersionManager.Instance.androidAssetOK)
        {
            uiAttachment.Instance.LoginScreenShow(true);
            m_startDownloadConfig = true;
            uiAttachment.Instance.IsGetServerInfo = false;

            VersionManager.Instance.androidAssetOK = false;
        }
    }

    public void OnDestroy()
    {
        HLog.Log("uiSplash ondestroy");
    }

    void OnTimeOut()
    {
        // Stops the download and tip coroutines before reporting UI_ERROR_TIMEOUT_IMAGE.
        StopAllCoroutines();
        if (uiAttachment.Instance != null)
            uiAttachment.Instance.OnGameEndTimeOut((int)(HSHErrType.UI_ERROR_TIMEOUT_IMAGE));
    }
}
