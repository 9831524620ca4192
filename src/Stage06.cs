/*
 * Runs the stairway stage over BaseGameManager. IInit carries over a part from Stage05 through
 * BlackBord, caches the toy's up objects and animation, wires the toy animation's finish event and
 * subscribes the mirror toggle lock. The two parts combine into the toy in the up view. Winding
 * the toy with the gear plays its animation and activates its light object. Placing the toy with
 * its light active on the stairs reveals the lights and the tree shadow. Matching mirror_answer
 * opens the mirror, and using the key calls StageBehavior.OnStairsDoor_2F_3F and ends the stage
 * through IClear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using AssetBundles;

public class Stage06 : BaseGameManager
{
    #region serializeField

    [SerializeField]
    private Item item;

    [SerializeField]
    private List<BgObjEvent> bgtoys;

    [SerializeField]
    private List<BgObjEvent> bgtoys_light;
    
    [SerializeField]
    private List<BgObjEvent> bglights;
    
    [SerializeField]
    private List<BgObjEvent> upmirror_lights;

    [SerializeField]
    private BgObjEvent up_treeshadow;

    [SerializeField]
    private BgObjEvent bgmirror;

    [SerializeField]
    private ToggleLock mirrorlock;

    #endregion

    [System.Serializable]
    public class Item
    {
        public BgObjEvent gear;
        public List<BgObjEvent> parts;
        public BgObjEvent key;
    }

    private Animator mirror_anima;


    private List<IObjEvent> uptoys;

    private IObjEvent uptoy_gear;

    private Animation uptoy_anima;

    private IObjEvent uptoy_light;
    
    /// <summary>
    /// Toggle states the mirror lock must report, compared with ListEqual in MirrorLockCheck.
    /// </summary>
    private List<int> mirror_answer;

    private StageBehavior stagebehavior;

    public Stage06()
    {
        uptoys = new List<IObjEvent>();

        mirror_answer = new List<int>
        {
            1,
            0,
            0,
            1,
            0,
            1,
            0,
            0,
        };
    }

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        BgMove("2F-3F", "螺旋階段 2F-3F");

        GetToolBar.SetLocation();

        stagebehavior = gameObject.GetComponent<StageBehavior>();
        stagebehavior.Init(this);

        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

        SetItemUpSerif();

        // A part picked up in Stage05 sets this flag. When it is set, the pickup object here is
        // hidden and the item is granted with the last argument false, where the normal pickups
        // pass true.
        if (BlackBord.GetBool("st5_parts_get"))
        {
            item.parts[1].IsActive = false;
            GetItem.ItemGet("item_st_6_toy_02", "パーツ2", false);
        }

        // OnToy relies on index 0 and index 1 being the two toy objects, added in this order.
        uptoys.Add(GetUpScreen.GetUpObjEvent("おもちゃ", "表"));
        uptoys.Add(GetUpScreen.GetUpObjEvent("おもちゃ", "裏"));
        uptoy_gear = GetUpScreen.GetUpObjEvent("おもちゃ", "ゼンマイ");
        uptoy_anima = GetUpScreen.GetUpObjComponent<Animation>("おもちゃ", string.Empty);
        uptoy_light = GetUpScreen.GetUpObjEvent("おもちゃ", "ライト");
        // The toy animation reports its end through this component, which leads to
        // IToyAnimaFinish.
        AddEventSystem toy_finish = GetUpScreen.GetUpObjComponent<AddEventSystem>("おもちゃ", string.Empty);
        toy_finish.AddEvent(ToyAnimaFinish);
        mirrorlock.OnCheck += MirrorLockCheck;
        mirror_anima = mirrorlock.GetComponent<Animator>();
    }

    protected override IEnumerator IFadeEnd()
    {
        EventLock(UI.ToolBarType.All, true);

        yield return base.IFadeEnd();

        yield return TextWindowEventShow(st_leveltag, "イベント開始");

        EventLock(UI.ToolBarType.All, false);
    }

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
        stagebehavior.BgMovedEvent();
    }

    private void OnBgShow(string bgtag)
    {

    }

    #region ItemSerif

    private void SetItemUpSerif()
    {

    }

    #endregion

    public void OnGetGear()
    {
        item.gear.IsActive = false;
        GetItem.ItemGet("item_st_3_gear", "ゼンマイ", true);
        GetUpScreen.Show("ゼンマイ");
    }

    public void OnGetParts_1()
    {
        item.parts[0].IsActive = false;
        GetItem.ItemGet("item_st_6_toy_01", "パーツ1", true);
        GetUpScreen.Show("パーツ1");
    }

    public void OnGetParts_2()
    {
        item.parts[1].IsActive = false;
        GetItem.ItemGet("item_st_6_toy_02", "パーツ2", true);
        GetUpScreen.Show("パーツ2");
    }

    //アップで実行
    public void UnionParts()
    {
        // Combines only when the player holds one part while the other part is the object shown in
        // the up view. Both parts are then consumed and replaced by the toy.
        if ((Session.GetBool("パーツ1") && GetUpScreen.GetUpObjTag == "パーツ2") ||
            (Session.GetBool("パーツ2") && GetUpScreen.GetUpObjTag == "パーツ1"))
        {
            GetItem.ItemUsed(new string[] { "パーツ1", "パーツ2" });
            GetItem.ItemGet("item_st_6_toy_03", "おもちゃ", true);
            GetUpScreen.Show("おもちゃ");
            GetUpScreen.RemoveUpObj(new string[] { "パーツ1", "パーツ2" });
        }
    }

    public void OnToy()
    {
        // Flips object 0 and sets object 1 to the opposite of object 0's new state, so exactly one
        // of them is active. For example, if object 0 was active, it becomes hidden and object 1
        // is shown.
        uptoys[0].IsActive = !uptoys[0].IsActive;
        uptoys[1].IsActive = !uptoys[0].IsActive;
    }

    public void OnUseGear()
    {
        if (!Session.GetBool("ゼンマイ")) return;
        GetItem.ItemUsed(new string[] { "ゼンマイ" });
        GetUpScreen.RemoveUpObj(new string[] { "ゼンマイ" });
        // The gear is drawn on the toy and its collision turned off. Input stays locked until
        // IToyAnimaFinish releases it.
        uptoy_gear.IsRender = true;
        uptoy_gear.IsColl = false;
        EventLock(true, true);
        // The toy animation is started after 0.5 seconds through the callback form of Wait rather
        // than a yield, since this method is not a coroutine.
        CoroutineCommon.Wait(0.5f, () =>
        {
            uptoy_anima.Play();
        });
    }

    private void ToyAnimaFinish()
    {
        StartCoroutine(IToyAnimaFinish());
    }

    private IEnumerator IToyAnimaFinish()
    {
        AudioController.Play("lock_open");
        yield return CoroutineCommon.Wait(0.2f);
        OnToy();
        yield return CoroutineCommon.Wait(0.5f);
        // Activating the light is what later makes OnStairs choose the lit variant and start
        // IToyLightEvent.
        uptoy_light.IsActive = true;
        EventLock(false, true);
    }

    public void OnStairs()
    {
        // The first tap places the held toy and consumes it, showing bgtoys_light entry 0 if the
        // toy's light isn't active or entry 1 if it is. A later tap takes a toy without an active
        // light back into the inventory, while a toy with an active light stays placed.
        if (!bgtoys[0].IsRender)
        {
            if (!Session.GetBool("おもちゃ")) return;
            for (int i = 0; i < bgtoys.Count; i++)
            {
                bgtoys[i].IsRender = true;
            }
            GetItem.ItemUsed(new string[] { "おもちゃ" });
            GetUpScreen.RemoveUpObj(new string[] { "おもちゃ" });
            if (!uptoy_light.IsActive)
            {
                for (int i = 0; i < bgtoys_light.Count; i++)
                {
                    bgtoys_light[i].IsRender = i == 0;
                }
            }
            else
            {
                for (int i = 0; i < bgtoys_light.Count; i++)
                {
                    bgtoys_light[i].IsRender = i == 1;
                }
                StartCoroutine(IToyLightEvent());
            }
        }
        else if(!uptoy_light.IsActive && bgtoys[0].IsRender)
        {
            for (int i = 0; i < bgtoys.Count; i++)
            {
                bgtoys[i].IsRender = false;
            }
            for (int i = 0; i < bgtoys_light.Count; i++)
            {
                bgtoys_light[i].IsRender = false;
            }
            GetItem.ItemGet("item_st_6_toy_03", "おもちゃ", true);
            GetUpScreen.Show("おもちゃ");
        }
    }

    private IEnumerator IToyLightEvent()
    {
        for (int i = 0; i < upmirror_lights.Count; i++)
        {
            upmirror_lights[i].IsRender = true;
        }
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);
        AllBgUpClose();
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);
        // Each index of upmirror_lights is also used to index bglights, so bglights needs at least
        // as many entries.
        for (int i = 0; i < upmirror_lights.Count; i++)
        {
            bglights[i].IsRender = true;
        }
        up_treeshadow.IsRender = true;
        EventLock(true, true);
        yield return TextWindowEventShow(st_leveltag, "光ったオモチャを置いた時");
        EventLock(true, true);
        yield return null;
        EventLock(false, true);
    }

    /// <summary>
    /// States that don't match are ignored, and the lock keeps its toggles.
    /// </summary>
    private void MirrorLockCheck(List<int> values)
    {
        if (values.ListEqual(mirror_answer))
        {
            StartCoroutine(IMirrorOpen());
        }
    }

    private IEnumerator IMirrorOpen()
    {
        mirrorlock.IsAnswer = true;
        EventLock(true, true);
        yield return CoroutineCommon.Wait(0.5f);
        mirror_anima.Play("open");
        // Light 1 and the tree shadow are hidden as the mirror opens. Input stays locked until
        // MirrorAnimaFinish releases it.
        bglights[1].IsRender = false;
        upmirror_lights[1].IsRender = false;
        up_treeshadow.IsRender = false;
        bgmirror.IsRender = true;
    }

    public void MirrorAnimaFinish()
    {
        StartCoroutine(IMirrorAnimaFinish());
    }

    private IEnumerator IMirrorAnimaFinish()
    {
        yield return null;
        EventLock(false, true);
    }

    public void OnGetKey()
    {
        item.key.IsActive = false;
        GetItem.ItemGet("item_st_2_key", "鍵", true);
        GetUpScreen.Show("鍵");
    }

    public void OnDoorOpen()
    {
        // Requires the key in the session. Once started, the sequence runs through to IClear.
        if (!Session.GetBool("鍵")) return;
        StartCoroutine(IOnDoorOpen());
    }

    private IEnumerator IOnDoorOpen()
    {
        // Input is locked at once, so a second tap can't start the door sequence again.
        EventLock(true, true);
        AudioController.Play("lock_open");
        Session.SetBool("st6_lockrelease", true);
        yield return CoroutineCommon.Wait(0.5f);
        OnBgUpClose();
        EventLock(UI.ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);
        stagebehavior.OnStairsDoor_2F_3F();
        yield return IClear();
    }
}
