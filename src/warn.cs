/*
 * Starts the video ad component, loads an express banner twice two seconds apart and then shows
 * it, and loads the home scene five seconds after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class warn : MonoBehaviour
{
    void Start()
    {
        ///初始化第一次加载的视频广告
        PublicValue.AdsTest.Start();
        //启动定时器，5秒后加载首页
        Invoke("LoadSceneHome", 5);
        //启动首页弹窗广告
        StartCoroutine(ShowBannerAd());
    }
    IEnumerator ShowBannerAd()
    {
        //加载一条横幅广告
        PublicValue.AdsTestBanner.LoadAd(AdsType.AdsType_ExpressBanner);
        //预加载两秒
        yield return new WaitForSeconds(2);
        //加载一条横幅广告
        PublicValue.AdsTestBanner.LoadAd(AdsType.AdsType_ExpressBanner);
        // The banner shows at four seconds, before the home scene replaces this one.
        yield return new WaitForSeconds(2);
        //显示当前已经加载好的横幅广告
        PublicValue.AdsTestBanner.ShowAd(AdsType.AdsType_ExpressBanner);

    }

    void Update()
    {

    }

    /// <summary>
    /// Invoke finds this method by its string name, so renaming it stops the delayed load.
    /// </summary>
    private void LoadSceneHome()
    {
        //加载首页
        SceneManager.LoadScene("home");
    }
}
