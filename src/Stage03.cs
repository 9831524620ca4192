/*
 * Runs the spiral stair stage: the gear wakes the owl and reveals a cup, and the cup cleans the
 * stairs and leads on to a number lock on the door. Using the gear shows it on the owl and starts
 * the owl animation after 0.5 seconds. OwlAnimaFinish then makes the cup pickable. The cup is
 * filled at the waterway, which swaps "盃" for "盃水入り", and pouring it on the stairs fades out the
 * dirt. The door lock reports each entry to DoorLockCheck, and the answer "501" runs IDoorOpen.
 * That coroutine sets "st3_lockrelease", toggles the door through StageBehavior and then runs
 * IClear inside it.
 */
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using EscapeSystem;
//階段
public class Stage03 : BaseGameManager
{
	StageBehavior stagebehavior;

	#region 構造体定義
	[System.Serializable]
	public class Item
	{//アイテムの定義用構造体
		public BgObjEvent gear;
		/// <summary>
		/// Starts inactive in play until IOwlAnimaFinish shows it.
		/// </summary>
		public BgObjEvent cup; //七洲盃
	}
	#endregion
	#region エディタ項目
	[SerializeField]
	Item item;
	[SerializeField] //ぜんまい獲得後のアニメーター
	Animator owl_anima;
	[SerializeField] //ぜんまい獲得後のスプライト
	SpriteRenderer owl_gear;
	[SerializeField] //階段汚れ解除用Tween有り汚れ
	List<TweenAlpha> stairs_dirts;
	[SerializeField] //扉の裏
	Text3DLock doorlock;
	#endregion

	/// <summary>
	/// Compared with plain string equality, so the whole entry must match: "501" opens, but "0501"
	/// or "50" do nothing.
	/// </summary>
	string door_answer = "501";
	
	protected override IEnumerator IInit()
	{
		yield return base.IInit();
		//1F_2F初期画面
		BgMove("1F-2F", "螺旋階段 1F-2F");
		GetToolBar.SetLocation();

		stagebehavior = gameObject.GetComponent<StageBehavior>();
		stagebehavior.Init(this);

        if (fadetime > 0 && clearanima)
        {
            GetClear.FadeInit(fadetime, GetClear.EventStart);
        }
		SetItemUpSerif();
		// Each key push on the door lock is checked against door_answer.
		doorlock.OnPushedKeyCheck += DoorLockCheck;
	}

    protected override IEnumerator IFadeEnd()
    {
        EventLock(ToolBarType.All);

        yield return base.IFadeEnd();
        yield return TextWindowEventShow(st_leveltag, "イベント開始");

        EventLock(ToolBarType.All, false);
    }

    /// <summary>
    /// The 0.5 second waits leave time for the close-up to close before the clear text.
    /// </summary>
    IEnumerator IClear()
	{
		IsCleared = true;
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
	#region ゼンマイ
	public void OnGetGear()
	{
		item.gear.IsActive = false;
		GetItem.ItemGet("item_st_3_gear", "ゼンマイ", true);
		GetUpScreen.Show("ゼンマイ");
	}
	public void OnUseGear()
	{
		if (!Session.GetBool("ゼンマイ") )
		{
			return;
		}
		GetItem.ItemUsed(new string[] { "ゼンマイ" });
		GetUpScreen.RemoveUpObj(new string[] { "ゼンマイ" });
		EventLock();
		owl_gear.enabled = true;
		// Not yielded; the callback starts the owl animation after 0.5 seconds while this method
		// returns at once with input locked.
		CoroutineCommon.Wait(0.5F, () =>
		{
			owl_anima.Play("event");
		});
	}

	public void OwlAnimaFinish()
    {
		StartCoroutine(IOwlAnimaFinish());
    }

    IEnumerator IOwlAnimaFinish()
    {
		// The cup can be taken only after the owl animation has finished.
		item.cup.IsActive = true;
		yield return CoroutineCommon.Wait(0.5f);
		AllBgUpClose();
		EventLock();
		yield return TextWindowEventShow(st_leveltag, "ロープを切った時");
		EventLock();
		yield return null;
		EventLock(false);
	}

    #endregion
    #region 階段掃除 _
    public void OnGetCup()
	{
		item.cup.IsActive = false;
		GetItem.ItemGet("item_st_3_container_01", "盃", true);
		GetUpScreen.Show("盃");
	}

	public void OnUseWaterway()
	{
		if (!Session.GetBool("盃"))
		{
			return;
		}
		AudioController.Play("st_3_water");
        // The filled cup is given before the empty one is removed, so for that moment both are
        // held.
        GetItem.ItemGet("item_st_3_container_02", "盃水入り", true);
		GetUpScreen.Show("盃水入り");
        GetItem.ItemUsed(new string[] { "盃" });
        GetUpScreen.RemoveUpObj(new string[] { "盃" });
    }

	public void OnUseStairsCup()
	{
		if (!Session.GetBool("盃水入り"))
		{
			return;
		}
		AudioController.Play("st_3_water");
		GetItem.ItemUsed(new string[] { "盃水入り" });
		GetUpScreen.RemoveUpObj(new string[] { "盃水入り" });
		EventLock();
		// All dirt fades start together, and input stays locked until IStairsDirTweenFinish
		// releases it.
		for (int i = 0; i < stairs_dirts.Count; i++)
		{
			stairs_dirts[i].PlayForward();
		}
	}

	public void StairsDirTweenFinish()
	{
		StartCoroutine(IStairsDirTweenFinish());
	}

	IEnumerator IStairsDirTweenFinish()
	{
		EventLock();
		yield return TextWindowEventShow(st_leveltag, "階段を洗った時");
		EventLock();
		yield return null;
		EventLock(false);
	}
	#endregion
	#region 最期に辿りつく1F の扉の裏
	void DoorLockCheck(string value)
	{
		// A wrong entry does nothing here.
		if(door_answer == value)
			StartCoroutine(IDoorOpen());
	}

	IEnumerator IDoorOpen()
	{
		AudioController.Play("lock_open");
		EventLock(ToolBarType.All);
		// Opens the way for OnStairsDoor_1F_2F below.
		Session.SetBool("st3_lockrelease",true);
		
		yield return CoroutineCommon.Wait(0.5f);
		OnBgUpClose();
		EventLock(ToolBarType.All);
		yield return CoroutineCommon.Wait(0.5f);
		// With the flag set above, this door toggle passes the check for scene IDs up to 3.
		stagebehavior.OnStairsDoor_1F_2F();
		// IClear runs inside this coroutine, so IDoorOpen ends only when the clear sequence ends.
		yield return IClear();
	}
	#endregion
}
