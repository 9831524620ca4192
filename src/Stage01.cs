/*
 * Runs one stage's puzzle: a stone is taken into the inventory and then set on its door slot, and
 * once every slot shows a stone the clock's collider turns off and the "success" animation plays.
 * IInit shows the entrance background, gets the shared StageBehavior from the same GameObject and,
 * when a fade time is set with the clear animation on, prepares the clear fade. The public
 * callbacks DoorNeedleAnimaFinish and BgDoorOpenFinish continue the chain: the first fixes the
 * needles, closes close-ups and opens the side doors, and the second runs IClear.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using EscapeSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// 時計塔 Stage1のスクリプト
/// 1時半の8の時計塔
/// </summary>
public class Stage01 : BaseGameManager
{
	/// <summary>
	/// Set from this GameObject in IInit, so it is null until base init has finished.
	/// </summary>
	StageBehavior stagebehavior;

	#region <エディタ設定項目>
	[SerializeField]
	Item item; //アイテムの定義用構造体
	[SerializeField] //3つの扉
	List<BgObjEvent> door_stones;
	[SerializeField] //中央の扉上下の扉アニメーション
	Animator updoor;
	[SerializeField] //時計部分のコル判定
	BgObjEvent bgclock;
	[SerializeField] //中央の扉開閉アニメーション
	List<GameObject> doors;
	[SerializeField] //サイド扉の針
	List<Transform> bgdoor_needls;
	[SerializeField] //サイド扉のTween
	List<SpriteGroupTweenAlpha> bgdoor_tweens;
	#endregion

	protected override IEnumerator IInit()
	{
		// Base init must finish first, since the background, toolbar and clear screen used below
		// come from it.
		yield return base.IInit();
		//1F初期画面
		BgMove("1F", "時計塔 入り口");
		GetToolBar.SetLocation();

		stagebehavior = gameObject.GetComponent<StageBehavior>();
		stagebehavior.Init(this);

        if (fadetime > 0 && clearanima)
        {
            // Passes EventStart as the callback, so the clear event runs after the fade that
            // FadeStart later begins.
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }
        SetItemUpSerif();
	}

    protected override IEnumerator IFadeEnd()
    {
		// All toolbars stay locked through the base fade and the opening text, and are unlocked
		// only after the text window event has finished.
		EventLock(ToolBarType.All);

        yield return base.IFadeEnd();
        yield return TextWindowEventShow(st_leveltag, "イベント開始");

		EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// EventLock is called again after each wait, to keep input locked through each step.
    /// </summary>
    IEnumerator IClear()
    {
        EventLock();
        yield return TextWindowEventShow(st_leveltag, "扉が開く時");
        EventLock();
		// The stage counts as cleared only once the "扉が開く時" text has been shown.
		IsCleared = true;

		EventLock(ToolBarType.All);
		yield return CoroutineCommon.Wait(0.5F);
		AllBgUpClose();

		EventLock(ToolBarType.All);
		yield return CoroutineCommon.Wait(0.5F);
		yield return TextWindowEventShow(st_leveltag, "クリア");
		EventLock(ToolBarType.All);
        if (AdManager.Instance != null) AdManager.Instance.BannerHide(string.Empty);
		yield return null;
        // Uses the same test as IInit, so FadeStart only runs when FadeInit was called; otherwise
        // the clear event starts at once.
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

	#region セリフ _
	/// <summary>
	/// アイテム関係のセリフ、取得済みアイテムを見たり、手に入らないアイテム
	/// </summary>
    void SetItemUpSerif()
    {
	}
	#endregion
	#region 石 
	/// <summary>
	/// The index picks both the scene object to hide and the item info to add; an index outside
	/// either list throws.
	/// </summary>
	public void OnGetStone(int index)
	{
		item.stones[index].IsActive = false;
		GetItem.ItemGet(item.stone_infos[index], true);
		GetUpScreen.Show(item.stone_infos[index].UpObjTag);
	}
	public void OnSetStone(int index) //石の設置,Collider2DをOutlineへ切り替えを行
	{
		// && binds tighter than ||, so this reads (index 0 and "丸い石" held) or (index 1 and "月の石"
		// held); index 1 while holding only "丸い石" does nothing.
		if (((index == 0) && (Session.GetBool("丸い石") == true)
				|| (index == 1) && (Session.GetBool("月の石") == true)))
		{
			//保有序を削除
			GetItem.ItemUsed(new string[] { item.stone_infos[index].UpObjTag });
			GetUpScreen.RemoveUpObj(new string[]{ item.stone_infos[index].UpObjTag });
			door_stones[index].IsRender = true;
			door_stones[index].IsColl = false;

            // Starts true and ANDs in each slot's IsRender, so one empty slot makes it false.
            bool result = true;// 仮定
            for (int i = 0; i < door_stones.Count; i++)
            {
                result &= door_stones[i].IsRender;
            }
            if (result)
            {
				// The clock collider is turned off so the finished clock can't be tapped again.
				bgclock.IsColl = false;
                updoor.Play("success");
                EventLock();
            }
        }
	}
	#endregion
	#region 扉周り
	public void DoorNeedleAnimaFinish()
	{
		StartCoroutine(IDoorNeedleAnimaFinish());
	}

	IEnumerator IDoorNeedleAnimaFinish()
	{
		//振りきった瞬間
		bgdoor_needls[0].localRotation = Quaternion.Euler(0,0,-90);
		bgdoor_needls[1].localRotation = Quaternion.Euler(0,0,90);
        EventLock();
		yield return CoroutineCommon.Wait(0.5f);
		//壁面アップを消す処理
		AllBgUpClose();
        EventLock();
		//扉オープンの音
		AudioController.Play("lock_open");
        yield return CoroutineCommon.Wait(0.5f);
		//両サイドの扉、開け開始
		for (int i = 0; i < bgdoor_tweens.Count; i++)
		{
			bgdoor_tweens[i].Play();
		}
	}

	public void BgDoorOpenFinish()
	{
		StartCoroutine(IClear());
	}
	#endregion
	#region 構造体
	[System.Serializable]
	public class Item
	{
		public List<BgObjEvent> stones; //取得用bgobj
		public List<ItemInfo> stone_infos;

		/// <summary>
		/// Fills two default infos for indexes 0 and 1, matching the indexes OnSetStone checks.
		/// </summary>
		public Item()
		{
			stone_infos = new List<ItemInfo>();
			stone_infos.Add(new ItemInfo("item_st_1_jewelry_a", "丸い石"));
			stone_infos.Add(new ItemInfo("item_st_1_jewelry_b", "月の石"));
		}
	}
	#endregion
}
