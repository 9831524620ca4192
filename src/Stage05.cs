/*
 * Drives this stage's puzzles over BaseGameManager. IInit registers the background-show hook,
 * binds StageBehavior, caches the two book up objects and subscribes the count lock. The dagger
 * clears the vines, and the placed binoculars open the outside up view once the vines are gone. A
 * drag on the night sky is handled each frame in Update. The door lock compares its values with
 * door_answer, and a match plays the door animation, whose finish hides the door and runs IClear.
 * Picking up the parts sets a BlackBord flag that Stage06 reads on load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;

public class Stage05 : BaseGameManager
{
    #region serializeField
    
    [SerializeField]
    private Item item;

    [SerializeField]
    private List<SpriteGroupTweenAlpha> vines;

    [SerializeField]
    private List<BgObjEvent> binocularss;
    
    [SerializeField]
    private CountLock doorlock;

    [SerializeField]
    private Animation door_anima;

    [SerializeField]
    private BgObjEvent bgdoor;

    [SerializeField]
    private BgObjEvent upnightsky;

    [SerializeField]
    private Collider2D skyrange;

    #endregion

    [System.Serializable]
    public class Item
    {
        public BgObjEvent dagger;
        public BgObjEvent book;
        public List<BgObjEvent> binoculars;
        public BgObjEvent parts;
    }

    private List<IObjEvent> upbooks;

    private StageBehavior stagebehavior;

    /// <summary>
    /// Values the door lock must report. DoorLockCheck ignores their order.
    /// </summary>
    private List<int> door_answer;

    public Stage05()
    {
        upbooks = new List<IObjEvent>();
        door_answer = new List<int>
        {
            2,//青
            3,//黄
            4,//赤
            5,//黄緑
        };
    }

    protected override IEnumerator IInit()
    {
        yield return base.IInit();

        // OnBgShow clears the door lock whenever its up view is shown while still unsolved, so
        // each visit starts from an empty entry.
        OnBgShowEvent += OnBgShow;

        BgMove("2F", "ガラス張りの部屋 B");

        GetToolBar.SetLocation();

        stagebehavior = gameObject.GetComponent<StageBehavior>();
        stagebehavior.Init(this);

        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }

        SetItemUpSerif();

        // OnBook keeps only index 1 active, so the order in which these two are added matters.
        upbooks.Add(GetUpScreen.GetUpObjEvent("本", "閉"));
        upbooks.Add(GetUpScreen.GetUpObjEvent("本", "開"));

        doorlock.OnCheck += DoorLockCheck;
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
        // StageBehavior is notified after the base handling on every background move.
        stagebehavior.BgMovedEvent();
    }

    private void OnBgShow(string bgtag)
    {
        if(bgtag == "ガラス部屋Bの扉のロック" && !doorlock.IsAnswer)
        {
            doorlock.Clear();
        }
    }

    #region ItemSerif

    private void SetItemUpSerif()
    {

    }

    #endregion

    protected override void Update()
    {
        base.Update();

        // The night-sky drag is skipped until IsInit is set.
        if (!IsInit) return;

        NightSkyDragUpdate();
    }

    public void OnGetDagger()
    {
        item.dagger.IsActive = false;
        GetItem.ItemGet("item_st_5_dagger", "ダガー", true);
        GetUpScreen.Show("ダガー");
    }

    public void OnGetBook()
    {
        item.book.IsActive = false;
        GetItem.ItemGet("item_st_5_book_01", "本", true);
        GetUpScreen.Show("本");
    }

    /// <summary>
    /// Shows only upbooks[1] and swaps the item's texture to match.
    /// </summary>
    public void OnBook()
    {
        for (int i = 0; i < upbooks.Count; i++)
        {
            upbooks[i].IsActive = i == 1;
        }
        GetItem.ItemTexChange("item_st_5_book_02", "本");
    }
    
    public void OnGetBinoculars()
    {
        for (int i = 0; i < item.binoculars.Count; i++)
        {
            item.binoculars[i].IsActive = false;
        }
        GetItem.ItemGet("item_st_5_binoculars", "望遠鏡", true);
        GetUpScreen.Show("望遠鏡");
    }

    public void OnVine()
    {
        // Does nothing without the dagger. Otherwise the dagger is consumed, and input stays
        // locked until the coroutine started by VineTweenFinish releases it.
        if (!Session.GetBool("ダガー")) return;
        EventLock(true, true);

        GetItem.ItemUsed(new string[] { "ダガー" });
        GetUpScreen.RemoveUpObj(new string[] { "ダガー" });
        for (int i = 0; i < vines.Count; i++)
        {
            vines[i].Play();
        }
    }

    public void VineTweenFinish()
    {
        StartCoroutine(IVineTweenFinish());
    }

    private IEnumerator IVineTweenFinish()
    {
        yield return CoroutineCommon.Wait(0.5f);
        yield return null;

        EventLock(false, true);
    }

    public void OnBinoculars()
    {
        // The first entry's render state decides the step for the whole group. If it is not
        // rendered, the binoculars are placed, which requires the item. Once rendered, a tap opens
        // the outside up view, but only after vines[0] has finished its tween.
        if (!binocularss[0].IsRender)
        {
            if (!Session.GetBool("望遠鏡")) return;
            GetItem.ItemUsed(new string[] { "望遠鏡" });
            GetUpScreen.RemoveUpObj(new string[] { "望遠鏡" });
            for (int i = 0; i < binocularss.Count; i++)
            {
                binocularss[i].IsRender = true;
            }
        }
        else if(vines[0].IsFinished)//つたが取り除けたらアップにして見る
        {
            stagebehavior.OnBgUpShow("ガラス部屋Bの外(望遠鏡)");
        }
    }

    /// <summary>
    /// Passes when every answer value appears somewhere in values and both lists have the same
    /// length, so order doesn't matter. For example, {5,4,3,2} opens the door, while {2,3,4,1}
    /// fails on 5 and clears the lock. A list of the wrong length returns before either branch,
    /// leaving the lock as it is.
    /// </summary>
    private void DoorLockCheck(List<int> values)
    {
        bool check = true;
        for (int m = 0; m < door_answer.Count; m++)
        {
            for (int n = 0; n < values.Count; n++)
            {
                if (door_answer[m] == values[n])
                {
                    check = true;
                    break;
                }
                check = false;
            }
            if (!check) break;
        }

        if (door_answer.Count != values.Count) return;

        if (check)
        {
            StartCoroutine(IDoorOpen());
        }
        else
        {
            doorlock.Clear();
        }
    }

    private IEnumerator IDoorOpen()
    {
        AudioController.Play("lock_open");
        // Marking the lock answered keeps OnBgShow from clearing it later.
        doorlock.IsAnswer = true;
        EventLock(UI.ToolBarType.All, true);
        yield return CoroutineCommon.Wait(0.5f);
        OnBgUpClose();
        yield return CoroutineCommon.Wait(0.5f);
        AudioController.Play("st_2_5_renga");
        door_anima.Play();
    }

    /// <summary>
    /// Called when door_anima ends. The background door is hidden before the clear sequence runs.
    /// </summary>
    public void DoorAnimaFinish()
    {
        bgdoor.IsRender = false;
        StartCoroutine(IDoorAnimaFinish());
    }

    private IEnumerator IDoorAnimaFinish()
    {
        yield return IClear();
    }

    #region NightSky

    /// <summary>
    /// True between a press and a release on the night sky. While it is set, Update moves the sky
    /// each frame.
    /// </summary>
    private bool isskytap;

    private Vector3 sky_offset;

    public void OnNightSkyDown()
    {
        // A repeated press while already dragging keeps the original offset.
        if (isskytap) return;
        isskytap = true;
        // Storing the offset from the tap point keeps the sky's position relative to the finger,
        // so the sky doesn't jump on the first drag frame.
        sky_offset = upnightsky.Position - InputEventTrigger.BgTapPoint;
    }

    public void OnNightSkyRelease()
    {
        isskytap = false;
    }

    private void NightSkyDragUpdate()
    {
        if (!isskytap) return;

        Vector3 newpos = InputEventTrigger.BgTapPoint + sky_offset;
        // Depth is preserved, so only x and y follow the finger.
        newpos.z = upnightsky.Position.z;
        upnightsky.Position = newpos;

        float halfwidth = upnightsky.GetSpriteRenderer.bounds.size.x / 2;
        float halfheight = upnightsky.GetSpriteRenderer.bounds.size.y / 2;

        Vector3 min = skyrange.bounds.min;
        Vector3 max = skyrange.bounds.max;

        // Keeps the sky covering skyrange. If its left edge moves inside the range it snaps back
        // to min.x, and if its right edge moves inside it snaps to max.x. Example: with halfwidth
        // 5, a range of -3 to 3 and a position x of 3, the left edge is -2, inside the range, so x
        // becomes -3 + 5 = 2.
        if (upnightsky.Position.x - halfwidth >= min.x)
        {
            newpos.x = min.x + halfwidth;
        }
        else if (upnightsky.Position.x + halfwidth <= max.x)
        {
            newpos.x = max.x - halfwidth;
        }

        // The same rule applies vertically, using halfheight.
        if (upnightsky.Position.y - halfheight >= min.y)
        {
            newpos.y = min.y + halfheight;
        }
        else if (upnightsky.Position.y + halfheight <= max.y)
        {
            newpos.y = max.y - halfheight;
        }

        upnightsky.Position = newpos;
    }

    #endregion

    public void OnGetParts()
    {
        item.parts.IsActive = false;
        // Stage06 checks this flag in its IInit to hand the part over again.
        BlackBord.SetBool("st5_parts_get", true);
        GetItem.ItemGet("item_st_6_toy_02", "パーツ2", true);
        GetUpScreen.Show("パーツ2");
    }
}
