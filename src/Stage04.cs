/*
 * Runs this stage's puzzle flow on top of BaseGameManager. IInit positions the scene, binds
 * StageBehavior and subscribes the two lock checks, and IFadeEnd plays the opening text with the
 * toolbar locked. Puzzle events arrive through public handlers and lock callbacks. Each handler
 * starts a coroutine that locks input with EventLock, closes up views, plays effects and then
 * unlocks. The stained-glass lock leads to StageBehavior.OnStainedGlass, the crank leads through
 * its animation and the waterway tween to a text event, and the lever drives a camera animation.
 * Solving the door lock calls StageBehavior.OnLeftDoor and ends the stage through IClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using AssetBundles;
using StageExtension;

public class Stage04 : BaseGameManager
{
    #region serializeField

    [SerializeField]
    private Item item;

    [SerializeField]
    private List<SpriteRenderer> bg_lumps;

    [SerializeField]
    private List<GameObject> up_lumps;

    [SerializeField]
    private SpriteColorLock stainedlock;

    [SerializeField]
    private BgObjEvent up_stainedlock;

    [SerializeField]
    private BgObjEvent up_crank;

    [SerializeField]
    private Animation crank_anima;

    [SerializeField]
    private TweenAlpha bg_waterway;

    [SerializeField]
    private GameObject up_waterway;

    [SerializeField]
    private BgObjEvent under_lever;

    [SerializeField]
    private PointLock doorlock;

    #endregion

    [System.Serializable]
    public class Item
    {
        public BgObjEvent crank;
    }

    private StageBehavior stagebehavior;

    /// <summary>
    /// Compared with the whole string reported by the stained-glass lock. Only an exact match opens
    /// it, and any other value is ignored without resetting the lock.
    /// </summary>
    private string stained_answer = "02121021";

    /// <summary>
    /// Exact-match answer for doorlock, checked in DoorLockCheck the same way as the stained-glass
    /// answer.
    /// </summary>
    private string door_answer = "3120";

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("2F", "ガラス張りの部屋 A");

        GetToolBar.SetLocation();

        stagebehavior = gameObject.GetComponent<StageBehavior>();
        // StageBehavior must be initialised here before any puzzle coroutine calls OnStainedGlass
        // or OnLeftDoor on it.
        stagebehavior.Init(this);

        if (fadetime > 0 && clearanima)
        {
            // With a clear fade in use, EventStart is registered as the fade's completion
            // callback. IClear later calls FadeStart, and with no fade it calls EventStart
            // directly.
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

        SetItemUpSerif();

        stainedlock.OnCheck += StainedLockCheck;
        doorlock.OnCheck += DoorLockCheck;
    }

    protected override IEnumerator IFadeEnd()
    {
        // The toolbar stays locked while the base fade ends and the opening text plays, then it is
        // released.
        EventLock(UI.ToolBarType.All, true);

        yield return base.IFadeEnd();

        yield return TextWindowEventShow(st_leveltag, "イベント開始");

        EventLock(UI.ToolBarType.All, false);
    }

    /// <summary>
    /// Marks the stage cleared first, then keeps the whole toolbar locked through closing up views,
    /// the clear text and hiding the banner. A one-frame yield separates hiding the banner from
    /// starting the clear transition.
    /// </summary>
    private IEnumerator IClear()
    {
        IsCleared = true;
        EventLock(UI.ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);

        //アップシーン閉じる
        AllBgUpClose();
        EventLock(UI.ToolBarType.All, true);

        yield return CoroutineCommon.Wait(0.5f);

        //ステージクリアの文
        yield return TextWindowEventShow(st_leveltag, "クリア");

        //次の画面に行く前にbannerを消す
        EventLock(UI.ToolBarType.All, true);
        // The banner is hidden only when an AdManager instance exists, so the stage can clear
        // without one.
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerHide(string.Empty);
        }
        yield return null;
        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeStart();
        }
        else
        {
            GetClear.EventStart();
        }
    }

    protected override void BgMovedEvent(string bgtag)
    {
        base.BgMovedEvent(bgtag);
    }

    private void OnBgShow(string bgtag)
    {

    }

    #region ItemSerif

    private void SetItemUpSerif()
    {

    }

    #endregion

    #region StainedGlass

    private void StainedLockCheck(string value)
    {
        if (stained_answer == value)
        {
            StartCoroutine(IStainedOpen());
        }
    }

    private IEnumerator IStainedOpen()
    {
        // The session flag records the release before the visual sequence plays.
        Session.SetBool("st4_stainedglass_release", true);
        EventLock(true, true);
        stainedlock.IsAnswer = true;
        yield return CoroutineCommon.Wait(0.5f);
        OnBgUpClose();
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);
        up_stainedlock.IsActive = false;
        yield return CoroutineCommon.Wait(0.25f);
        stagebehavior.OnStainedGlass();
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(false, true);
    }

    #endregion

    #region Crank
    
    public void OnGetCrank()
    {
        item.crank.IsActive = false;
        GetItem.ItemGet("item_st_4_crank", "クランク", true);
        GetUpScreen.Show("クランク");
    }

    /// <summary>
    /// Works in two steps. While the crank is not rendered, a tap places it only if the session
    /// holds the same key that OnGetCrank grants, and the item is consumed. Once the crank is
    /// rendered, every tap plays the crank animation.
    /// </summary>
    public void OnUseCrank()
    {
        if (!up_crank.IsRender)
        {
            if (!Session.GetBool("クランク"))
                return;
            GetItem.ItemUsed(new string[] { "クランク" });
            GetUpScreen.RemoveUpObj(new string[] { "クランク" });
            up_crank.IsRender = true;
        }
        else
        {
            CrankAnima();
        }
    }

    private void CrankAnima()
    {
        AudioController.Play("st_2_handle");
        // Input stays locked from here through the animation and the water tween. The unlock comes
        // only at the end of IWaterwayTweenFinish.
        EventLock(true, true);
        crank_anima.Play();
    }

    /// <summary>
    /// Called at the end of the crank animation.
    /// </summary>
    public void CrankAnimaFinish()
    {
        StartCoroutine(ICrankAnimaFinish());
    }

    private IEnumerator ICrankAnimaFinish()
    {
        AllBgUpClose();
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);
        up_waterway.SetActive(true);
        AudioController.Play("st_3_water");
        bg_waterway.PlayForward();
    }

    /// <summary>
    /// Starts the coroutine that shows the drained-water text and releases the lock taken in
    /// CrankAnima.
    /// </summary>
    public void WaterwayTweenFinish()
    {
        StartCoroutine(IWaterwayTweenFinish());
    }

    private IEnumerator IWaterwayTweenFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(true, true);
        yield return TextWindowEventShow(st_leveltag, "水を抜いた時");
        EventLock(true, true);
        yield return null;
        EventLock(false, true);
    }

    #endregion

    #region Lever

    public void OnUnderLever()
    {
        AudioController.Play("st_4_lever");
        under_lever.IsColl = false;
        under_lever.LocalScale = Vector3.one;
        // Only index 1 stays visible in both lamp lists. With three entries, 0 and 2 are hidden
        // and 1 is shown.
        for (int i = 0; i < bg_lumps.Count; i++)
        {
            bg_lumps[i].enabled = i == 1;
        }
        for (int i = 0; i < up_lumps.Count; i++)
        {
            up_lumps[i].SetActive(i == 1);
        }
        // The camera-finish handler is attached before ILeverEvent starts the camera animation, so
        // the end of that animation triggers the light-change text.
        GetCameraCon.OnAnimaFinish += CameraAnimaFinish;
        StartCoroutine(ILeverEvent());
    }

    private IEnumerator ILeverEvent()
    {
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.25f);
        AllBgUpClose();
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.2f);
        //アニメーション
        GetCameraCon.AnimationPlay("left_right");
    }

    private void CameraAnimaFinish(string stagetag)
    {
        StartCoroutine(ICameraAnimaFinish());
    }

    private IEnumerator ICameraAnimaFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        EventLock(true, true);
        yield return TextWindowEventShow(st_leveltag, "ライトの位置を変えた時");
        EventLock(true, true);
        yield return null;
        EventLock(false, true);
    }

    #endregion

    #region doorlock

    private void DoorLockCheck(string value)
    {
        if (door_answer == value)
        {
            StartCoroutine(IDoorOpen());
        }
    }

    private IEnumerator IDoorOpen()
    {
        AudioController.Play("lock_open");
        // Unlike the stained glass, this sequence locks the whole toolbar and ends in IClear, so
        // solving the door finishes the stage.
        Session.SetBool("st4_lockrelease", true);
        EventLock(UI.ToolBarType.All, true);
        doorlock.IsAnswer = true;
        yield return CoroutineCommon.Wait(0.7f);
        OnBgUpClose();
        EventLock(UI.ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);
        stagebehavior.OnLeftDoor();
        yield return IClear();
    }

    #endregion
}
