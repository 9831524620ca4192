/*
 * Runs the waterway stage, where a key, a handle and a three-key wall lock lead to a staircase.
 * IInit does the same setup as the other stages, then starts the wall lock and subscribes
 * WallLockCheck so that each input updates islocksuccess. Using the key sets "st2_key_use" and
 * toggles the floor door through StageBehavior. The handle is used in two steps: first it is
 * placed, and after a correct wall input a tap plays its animation. The public callbacks then run
 * in order, HandleAnimaFinish, StatueB1FTweenFinish and Statue1FTweenFinish, which mark the lock
 * solved, move two statues across two backgrounds and show the text. OnMoveStairs_1F_2F starts
 * IClear only once the lock is solved.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using EscapeSystem;
//地下水路
public class Stage02 : BaseGameManager
{
	StageBehavior stagebehavior;

	#region 構造体
	[System.Serializable]
	public class Item
	{//アイテムの定義用構造体
		/// <summary>
		/// Scene objects for the key and handle pickups, hidden when each item is taken.
		/// </summary>
		public BgObjEvent key;
		public BgObjEvent handle;
	}
	#endregion
	#region エディタ項目
	[SerializeField]
	Item item;
	[SerializeField] //左の壁
	SpriteLock walllock; //t2
	[SerializeField] //ボールペンから刺青へ続くハンドル
	List<BgObjEvent> uphandles;
	[SerializeField] //ハンドルアニメーション
	Animation handle_anima;
	[SerializeField] //移動するステージ像
	List<TweenPosition> bgstatues; //t2_5
	[SerializeField] //壁に隠された女神の暴露
	BgObjEvent wallgoddess;
	#endregion
	/// <summary>
	/// Each wall lock input is compared to this list with MyExtention.ListEqual.
	/// </summary>
	List<int> walllock_answer = new List<int>() { 1,1,0 };//右から左2　右から右1　右から右
	/// <summary>
	/// Stays false until the first input; each new input overwrites it, so a wrong entry after a
	/// right one makes it false again.
	/// </summary>
	bool islocksuccess; //正解かどうか

	protected override IEnumerator IInit()
	{
		yield return base.IInit();
		//1F初期画面
		BgMove("1F", "時計塔 入り口");
		GetToolBar.SetLocation();

		stagebehavior = gameObject.GetComponent<StageBehavior>();
		stagebehavior.Init(this);

        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }
		SetItemUpSerif();
        // The lock is started before the handler is added, so its checks reach WallLockCheck.
        walllock.Init();
        walllock.OnCheck += WallLockCheck;
	}

    protected override IEnumerator IFadeEnd()
    {
        EventLock(ToolBarType.All);

        yield return base.IFadeEnd();
        yield return TextWindowEventShow(st_leveltag, "イベント開始");

        EventLock(ToolBarType.All, false);
    }

    IEnumerator IClear()
    {
		IsCleared = true;
		// Input is locked at once, so a second tap on the stairs can't start the clear again.
		EventLock(true, true);
		EventLock(ToolBarType.All);
		yield return CoroutineCommon.Wait(0.5F);
		AllBgUpClose();

		EventLock(ToolBarType.All);
		yield return CoroutineCommon.Wait(0.5F);
		yield return TextWindowEventShow(st_leveltag, "クリア");
		EventLock(ToolBarType.All);
        if (AdManager.Instance!=null)AdManager.Instance.BannerHide(string.Empty);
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
	#region 背景切り替え処理
    protected override void BgMovedEvent(string bgtag)
    {
        base.BgMovedEvent(bgtag);
    }

	void OnBgShow(string bgtag)
    {
	}
	#endregion

	#region セリフ_集
	/// <summary>
	/// アイテム関係のセリフ、取得済みアイテムを見たり、手に入らないアイテム
	/// </summary>
	void SetItemUpSerif()
	{
    }
	#endregion
	#region 鍵
	public void OnGetKey()
	{
		item.key.IsActive = false;
		GetItem.ItemGet("item_st_2_key", "鍵", true);
		GetUpScreen.Show("鍵");
	}
	public void OnUseKey()
    {
		// Without the "鍵" flag the tap does nothing and the key is kept.
		if (!Session.GetBool("鍵"))
		{
			return;
		}
        if (GetTextWindow.IsActive)
        {
            GetTextWindow.OnClose();
        }
        GetItem.ItemUsed(new string[] { "鍵" });
        GetUpScreen.RemoveUpObj(new string[] { "鍵" });
		// Must be set before the coroutine, since OnFloorDoorSwitch returns early on scene IDs up
		// to 2 unless this flag is true.
		Session.SetBool("st2_key_use", true);
		StartCoroutine(IFloorDoorOpen());
    }

	IEnumerator IFloorDoorOpen()
    {
        // Input is locked for the 0.5 second wait and the door toggle, and unlocked one frame
        // after the toggle.
        EventLock();
        yield return CoroutineCommon.Wait(0.5F);
        stagebehavior.OnFloorDoorSwitch();
        yield return null;
        EventLock(false);
    }
    #endregion
    #region 左の壁 （ハンドル叩いて移動）
    void WallLockCheck(List<int> pushkeys)
    {
        islocksuccess = MyExtention.ListEqual(pushkeys, walllock_answer);
    }
	#endregion
	#region ハンドル
	public void OnGetHandle()
	{
		item.handle.IsActive = false;
		GetItem.ItemGet("item_st_2_handle", "ハンドル", true);
		GetUpScreen.Show("ハンドル");
	}
	public void OnHandle()
	{
		//ハンドルが運ばれてるかどうか
		if (!uphandles[0].IsRender)
		{//ハンドルが主で運ばれてない状態のみ
			//ハンドルを持っているか
			if (!Session.GetBool("ハンドル")) return;
			GetItem.ItemUsed(new string[] { "ハンドル" });
			GetUpScreen.RemoveUpObj(new string[] { "ハンドル" });
			// Every handle part is shown at once, so they all show the handle as placed.
			for (int i = 0; i < uphandles.Count; i++)
				uphandles[i].IsRender = true;
		}
		else if(islocksuccess && !walllock.IsAnswer)
		{
			EventLock();
			AudioController.Play("st_2_handle");
			handle_anima.Play();
		}
	}

	public void HandleAnimaFinish()
	{
		StartCoroutine(IMoveStatueEvent());
	}

	IEnumerator IMoveStatueEvent()
	{
		AudioController.Play("lock_open");
		// IsAnswer is set before the waits, so OnHandle and the stairs check see the solved state
		// at once.
		wallgoddess.IsColl = false;
		walllock.IsAnswer = true;
		EventLock();
		yield return CoroutineCommon.Wait(0.5f);
		AllBgUpClose();
		EventLock();
		yield return CoroutineCommon.Wait(0.5f);
		AudioController.Play("st_2_5_renga");
		// The camera loop and the "st_2_5_renga" sound keep running until IStatue1FTweenFinish
		// stops them.
		GetCameraCon.AnimationPlay("left_right_loop");
		bgstatues[0].Play();
		EventLock();
	}
	#endregion
	#region 像
	public void StatueB1FTweenFinish()
	{
		StartCoroutine(IStatueTweenFinish());
	}

	IEnumerator IStatueTweenFinish()
	{
		yield return CoroutineCommon.Wait(0.5f);
		// Waits for the full move to the 1F entrance, so the second statue fade plays on that
		// background.
		yield return stagebehavior.IMoveBg("1F", "時計塔 入り口");
		EventLock();
		yield return CoroutineCommon.Wait(0.5f);
		bgstatues[1].Play();
		EventLock();
	}

	public void Statue1FTweenFinish()
	{
		StartCoroutine(IStatue1FTweenFinish());
	}
	IEnumerator IStatue1FTweenFinish()
	{
		// Stops the sound and camera loop started in IMoveStatueEvent.
		AudioController.Stop("st_2_5_renga");
		GetCameraCon.AnimationPlay("wait");
		yield return CoroutineCommon.Wait(0.5f);
		//振動音
		yield return TextWindowEventShow(st_leveltag, "階段が出来た時");
		EventLock();
		yield return null;
		// Input is released one frame after the text closes.
		EventLock(false);
	}
	#endregion
	public void OnMoveStairs_1F_2F()
	{
        // Before the lock is solved the stairs show only a hint text.
        if (!walllock.IsAnswer)
		{
			TextWindowShow(st_leveltag, "穴の空いた階段タップ");
			return;
		}
		StartCoroutine(IClear());
	}
}
