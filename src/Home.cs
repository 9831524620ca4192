/*
 * Drives the title screen. It loads the XML data and sets up ads, waits for any camera fade to
 * end, and then either tries the act-package web view or goes straight to the banners and the
 * title. The "bganima_finish" blackboard flag records that the background animation has played, so
 * later visits jump to its final pose with the logo fully shown. The button handlers share the
 * istap and isotherescape flags to drop repeat taps and taps made while the external page is open.
 * Every scene change runs through IOnButton, which hides ads, stops music, plays a sound and waits
 * for it before fading.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;

public class Home : MonoBehaviour {

    [SerializeField]
    private ActPackage actpackage;
    [SerializeField]
    private AdEscapeBaner escape;
    [SerializeField]
    private GameObject dialog;
    [SerializeField]
    private TweenAlpha logo;
    [SerializeField]
    private Animator bganima;

    /// <summary>
    /// Set by the first accepted start or select tap and never cleared in this class, so those
    /// buttons trigger at most one scene change per visit.
    /// </summary>
    private bool istap = false;
    //アクトパッケージ広告の表示フラグ
    private bool ispackage = false;
    private bool isotherescape;

    IEnumerator Start() {
        yield return CoroutineCommon.Start(LoadXmlUtility.ILoad());

        if (Singleton<AdInterstitial>.Instance != null) {
            Singleton<AdInterstitial>.Instance.Init();
        }
        escape.Init();
        ispackage = actpackage.EnableDisplay();
        if (BlackBord.GetBool("bganima_finish")) {
            bganima.Play("showed");
            logo.value = 1.0f;
        }
        // Released here; IOnButton sets it back to true just before fading out to the next scene.
        CameraFade.IsFadeLock = false;
        yield return new WaitWhile(() => { return CameraFade.IsActive; });

        if (!BlackBord.GetBool("bganima_finish")) {
            ActpackageShow();
        } else {
            AdShow();
            TitleShow();
        }
    }

    public void ActpackageShow() {
        if (ispackage) {
            // Only failure is handled here. On success the title waits for OnActPackageClose,
            // which calls TitleShow.
            actpackage.OnUniWebComplete = (success) => {
                if (!success) {
                    AdShow();
                    TitleShow();
                }
            };
            actpackage.LoadUniWebView();
        } else {
            AdShow();
            TitleShow();
        }
    }

    private void AdShow() {
        if (Act.ActData.GetString("adenable") == "adon") {
            return;
        }
        if (Singleton<AdManager>.Instance != null) {
            Singleton<AdManager>.Instance.BannerShow("上段バナー");
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }
    }

    private void TitleShow() {
        escape.Show();
        if (BlackBord.GetBool("bganima_finish")) {
            logo.value = 1.0f;
        } else {
            bganima.Play("show");
        }
    }

    public void OnActPackageClose() {
        AudioController.Play("btn_close");
        actpackage.Close();
        TitleShow();
    }

    // ゲームスタート
    public void OnGameStart() {
        if (CameraFade.IsActive || istap || isotherescape) {
            return;
        }
        istap = true;
        // A stored "gameplay" of 0, which is also the default when the key is missing, sends this
        // start to the OP scene. Any other value goes to Select.
        if (PlayerPrefs.GetInt("gameplay") == 0) {
            StartCoroutine(IOnButton("OP", true));
        } else {
            StartCoroutine(IOnButton("Select", true));
        }
    }

    public void OnDialogYes() {
        StartCoroutine(IOnButton("Stage01", true));
    }

    public void OnDialogNo() {
        UI.CharaSwitch.Change();
        StartCoroutine(IOnButton("Stage01", true));
    }

    // セレクト画面を開く
    public void OnStageSelect() {
        if (CameraFade.IsActive || istap || isotherescape) {
            return;
        }
        istap = true;
        StartCoroutine(IOnButton("Select", false));
    }

    public void OnOtherEscape() {
        isotherescape = true;
        Application.OpenURL("https://apps.example/other-escape");
    }

    // Coming back from the other-escape page lets game start and stage select work again.
    private void OnApplicationPause(bool pause) {
        if (!pause) {
            isotherescape = false;
        }
    }

    IEnumerator IOnButton(string scenename, bool isstart = false) {
        if (Singleton<AdManager>.Instance != null) {
            // When AdManager.IsAd is true only the escape banner is hidden; otherwise every banner
            // is hidden through an empty name.
            if (AdManager.IsAd) {
                escape.Hide();
            } else {
                Singleton<AdManager>.Instance.BannerHide(string.Empty);
            }
        }

        if (SingletonMonoBehaviour<AudioController>.Instance != null) {
            AudioController.StopMusic(0.1f);
        }

        AudioObject audio = AudioController.Play(isstart ? "gone" : "btn");
        // Waits out the clip so the sound finishes before the fade. If Play returned null, a fixed
        // 0.2 s is used instead.
        yield return new WaitForSeconds(audio == null ? 0.2f : audio.clipLength);
        CameraFade.IsFadeLock = true;
        yield return CameraFade.Trans(0.5f, scenename);
    }

    public void OnMail() {
        if (CameraFade.IsActive || istap) {
            return;
        }
        AudioController.Play("btn");

        string mailaddress = "support@studio.example";
        // The subject joins platform, version and game title with spaces, then is URL-escaped so
        // it stays valid inside the mailto query.
        string title = "android" + " " + "1.0.0" + " " + "時計塔" + "：不具合報告";
        title = PublicMethod.MyEscapeURL(title);

        string url = "mailto:" + mailaddress + "?subject=" + title;

        Application.OpenURL(url);
    }

    public void OnContinue() {
        StartCoroutine(IOnButton("Stage01", false));
    }

    public void OpenPolicy() {
        Application.OpenURL("https://studio.example/privacypolicy.html");
    }

    private void BgAnimaEnd() {
        SkipBgAnima();
    }

    /// <summary>
    /// Jumps the background to its final state and stores the flag so later visits skip the
    /// animation. The logo then fades in after a 1 s delay.
    /// </summary>
    public void SkipBgAnima() {
        bganima.Play("showed");
        BlackBord.SetBool("bganima_finish", true);
        CoroutineCommon.Wait(1.0f, logo.PlayForward);
    }
}
