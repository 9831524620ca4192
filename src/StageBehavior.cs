/*
 * Serves all stages with shared background moves, door toggles and common text. Each stage manager
 * must call Init first, which caches its managers, wires the back button to MoveBgBack and sets
 * the button's visibility. Moves go through BgMove, which the ismove flag guards, or straight into
 * IMoveBg. IMoveBg locks input, runs a camera fade timed from the move sound, swaps the background
 * in the fade callback, then unlocks and clears ismove. Door toggles use two-entry lists where
 * entry 1 is set to the opposite of entry 0. On scenes up to a set ID a session flag gates the
 * toggle, and later scenes skip that check.
 */
using EscapeSystem;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;

/// <summary>
/// ステージ共通の演出用スクリプト
/// </summary>
public class StageBehavior : MonoBehaviour
{
	#region エディタ設定項目
	[SerializeField, MyRange(0, 1f)]
	float movetime;
	/// <summary>
	/// Color used for the camera fade when the background changes.
	/// </summary>
	[SerializeField] //背景切り替え時のトランジション色
	Color movecolor;
	[SerializeField] //地下への扉
	List<BgObjEvent> floordoors;
	[SerializeField]
	SpriteRenderer bg_floordoor;
	[SerializeField] // 傘状パーツ
	List<BgObjEvent> bgdoors_1f_2f;
	[SerializeField] // 傘状パーツ
	List<BgObjEvent> stainedglasss;
	[SerializeField] //3Fじゃない方の扉
	List<BgObjEvent> doors_2f_a;
	[SerializeField] //傘状パーツ
	List<BgObjEvent> bgdoors_2f_3f;
	#endregion

	#region カスタムプロパティ
	BaseGameManager manager;

	BgObjManager GetBg;
	UpScreenManager GetUpScreen;
	ItemManager GetItem;
	UIManager GetUI;
	public UIButtonObj back { get; private set; }
	string st_leveltag; //ステージ番号
	/// <summary>
	/// BgMove sets it and IMoveBg clears it at its end; MoveBgBack's direct IMoveBg calls don't
	/// check it.
	/// </summary>
	bool ismove;
	#endregion

	/// <summary>
	/// The manager and its UI must be set up, since every other member uses the references cached
	/// here.
	/// </summary>
	public void Init(BaseGameManager _manager)
	{
		manager = _manager;
		GetBg = manager.GetBgObj;
		GetUpScreen = manager.GetUpScreen;
		GetItem = manager.GetItem;
		GetUI = manager.GetUIManager;
		back = GetUI.ToolBar.Bottombar.back;
		back.OnEvent += MoveBgBack;
		back.IsActive = !manager.IsBackHide(GetBg.GetBgTag);
		// Used as the text book name when GetItemSeif is given a call tag.
		st_leveltag = SceneMerge.GetActiveSceneID("stage_");

		manager.OnBgShowEvent += OnBgShow;
		manager.OnBgCloseEvent += OnBgClose;
	}

	public void BgMovedEvent()
	{
		back.IsActive = !manager.IsBackHide(GetBg.GetBgTag);
	}

	public void OnBgUpShow(string bgtag)
	{
		manager.BgUp(bgtag);
	}

	void OnBgShow(string bgtag)
	{
	}
	void OnBgClose(string bgtag)
	{
	}

	public void OnNoneGetItem()
	{
		// Random.Range with ints excludes the maximum, so this picks "手に入らない物_1" or "手に入らない物_2".
		string typename = PublicMethod.StringBuild("手に入らない物_", Random.Range(1, 3));
		manager.TextWindowShow("共通", typename);
	}

	#region 移動方向処理
	public IEnumerator IMoveBg(string leveltag, string stagetag)
	{
		yield return IMoveBg(leveltag, stagetag, null, null);
	}

	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent)
	{
		yield return IMoveBg(leveltag, stagetag, fadeevent, null);
	}

	public IEnumerator IMoveBg(string leveltag, string stagetag, System.Action fadeevent, System.Action fadefinishevent)
	{
		manager.EventLock(showui:true);
		AudioObject audioclip = AudioController.Play("btn_move");
		// The fade uses a quarter of the move sound's length: a 1 second clip gives 0.25 seconds,
		// and with no clip 0.25 / 4 = 0.0625 seconds.
		float cliplength = (audioclip != null) ? audioclip.clipLength : 0.25f;
		yield return CameraFade.Trans(cliplength / 4f, 0, movecolor, () =>
		{
			manager.BgMove(leveltag, stagetag);
			GetUI.ToolBar.SetLocation(stagetag);
			back.IsActive = !manager.IsBackHide(stagetag);
			// A close-up left open is closed and the bottom toolbar hidden, so the new background
			// isn't shown under it.
			if (manager.IsBgUp)
			{
				manager.AllBgUpClose();
				GetUI.ToolBar.IsToolBarActive(ToolBarType.Bottom, false);
			}
			if (fadeevent != null) fadeevent();
		});
		// Waits one frame after the fade before unlocking input and running the finish callback.
		yield return null;
		manager.EventLock(false);
		ismove = false;
		if(fadefinishevent != null) fadefinishevent();
	}

	#endregion
	#region 背景硬直事象
	public void OnRobot()
	{
		manager.TextWindowShow("共通", "倒れたロボット");
	}
	#endregion

	#region 背景オブジェクト初期化時処理
	public void OnUnderpassDoor()
	{

	}

	public void OnStoneStatue(int index)
	{
	}

	public void OnFloorDoorSwitch() //地下水路への扉の開閉は別で行う。なぜなら地下水路からの復帰で開閉再使用する為
	{
		// On scene IDs 1 to 2 the door needs "st2_key_use"; on scene 3 and later it toggles
		// without the flag.
		if (SceneMerge.GetActiveSceneID() <= 2)
		{
			if(Session.GetBool("st2_key_use") == false) return;
		}
        //地下水路裏に戻った時、
        if (manager.GetTextWindow.IsActive)
        {
            manager.GetTextWindow.OnClose();
        }

		// Entry 1 always takes the opposite of the new entry 0: if entry 0 goes from shown to
		// hidden, entry 1 is shown, and bg_floordoor follows entry 1.
		floordoors[0].IsActive = !floordoors[0].IsActive;
		floordoors[1].IsActive = !floordoors[0].IsActive;
		bg_floordoor.enabled = floordoors[1].IsActive;
        AudioController.Play("door");
    }
	#endregion
	#region 時計塔 入り口
	public void OnMoveUnderpassDoor()
	{
		BgMove("B1F","地下水路");
	}
	public void OnMove1F()
	{
		BgMove("1F", "時計塔 入り口");
	}
	public void OnMoveStairs_1F_2F()
	{
		BgMove("1F-2F", "螺旋階段 1F-2F");
	}

	#endregion
	#region 螺旋階段内 1F-2F
	public void OnStairsDoor_1F_2F()
	{
		// Before scene 4 the door needs "st3_lockrelease"; later scenes toggle it freely.
		if (SceneMerge.GetActiveSceneID() <= 3)
		{
			//クリア済み地下ルートから戻ってOKになったか？
			if (Session.GetBool("st3_lockrelease") == false)
				return;
		}
		bgdoors_1f_2f[0].IsActive = !bgdoors_1f_2f[0].IsActive;
		bgdoors_1f_2f[1].IsActive = !bgdoors_1f_2f[0].IsActive;
		AudioController.Play("door");
	}
	#endregion
	#region ガラス張り A 2F
	public void OnMove2F()
	{
		// Entry 0 is the closed door, so the move happens only while it is hidden.
		if(bgdoors_1f_2f[0].IsActive == false)
			BgMove("2F", "ガラス張りの部屋 A");
	}
	public void OnStainedGlass()
	{
        // Gated by "st4_stainedglass_release" up to scene 4, and toggled the same way as the other
        // doors.
        if (SceneMerge.GetActiveSceneID() <= 4)
		{
			if (Session.GetBool("st4_stainedglass_release") == false)
				return;
		}
		stainedglasss[0].IsActive = !stainedglasss[0].IsActive;
		stainedglasss[1].IsActive = !stainedglasss[0].IsActive;
        AudioController.Play("door");
    }

	public void OnLeftDoor()
	{
		if (SceneMerge.GetActiveSceneID() <= 4)
		{
			//扉が開放されたか？
			if(Session.GetBool("st4_lockrelease") == false)
				return;
		}
		doors_2f_a[0].IsActive = !doors_2f_a[0].IsActive;
		doors_2f_a[1].IsActive = !doors_2f_a[0].IsActive;
        AudioController.Play("door");
    }
	#endregion
	#region ガラス張り B 2F
	public void OnMove2F_Right()
	{
		BgMove("2F", "ガラス張りの部屋 B");
	}
	public void OnMoveStairs_2F_3F()
	{
		BgMove("2F-3F", "螺旋階段 2F-3F");
	}
	#endregion
	#region 螺旋階段内 2F-3F
	public void OnStairsDoor_2F_3F()
	{
		if (SceneMerge.GetActiveSceneID() <= 6)
		{
			if(Session.GetBool("st6_lockrelease") == false)
				return;
		}

		bgdoors_2f_3f[0].IsActive = !bgdoors_2f_3f[0].IsActive;
		bgdoors_2f_3f[1].IsActive = !bgdoors_2f_3f[0].IsActive;
        AudioController.Play("door");
    }
	#endregion
	#region 大時計裏側 3F
	public void OnMove3F()
	{
		// Entry 0 is the closed door, so the move to 3F happens only while it is hidden.
		if(bgdoors_2f_3f[0].IsActive == false)
			BgMove("3F", "大時計裏側");
	}
	#endregion
	#region 移動初期化処理
	void BgMove(string leveltag, string bgtag)
	{
		// A second tap during a move is ignored until IMoveBg clears the flag.
		if (ismove) return;
		ismove = true;
		CoroutineCommon.Start(IMoveBg(leveltag, bgtag));
	}

	/// <summary>
	/// Maps the current background to its parent; the first three cases start IMoveBg directly, and
	/// any other tag does nothing.
	/// </summary>
	void MoveBgBack()
	{
		if (GetBg.GetBgTag == "地下水路")
		{
			CoroutineCommon.Start(IMoveBg("1F", "時計塔 入り口"));
		}
		else if (GetBg.GetBgTag == "螺旋階段 1F-2F")
		{
			CoroutineCommon.Start(IMoveBg("1F", "時計塔 入り口"));
		}
		else if (GetBg.GetBgTag == "ガラス張りの部屋 A")
		{
			CoroutineCommon.Start(IMoveBg("1F-2F", "螺旋階段 1F-2F"));
		}
		else if (GetBg.GetBgTag == "螺旋階段 2F-3F")
		{
			BgMove("2F", "ガラス張りの部屋 B");
		}
		else if (GetBg.GetBgTag == "大時計裏側" || GetBg.GetBgTag == "大鐘楼")
		{
			BgMove("2F-3F", "螺旋階段 2F-3F");
		}
	}
	#endregion
	#region 共通処理 セリフ _
	/// <summary>
	/// アイテムGet、後始末用の関数
	/// セーブ用キーと呼び出され方で処理する
	/// </summary>
	/// <param name="savetag">Saveタグ</param>
	/// <param name="calltag">呼び出されたタグデフォルトでnullで処理可能</param>
	public void GetItemSeif(string savetag,string calltag)
	{
		if (Session.GetBool(savetag) == false)
		{
			Session.SetBool(savetag,true);
			GetUpScreen.AllClose(false);
			manager.AllBgUpClose();
			string bookname = string.Empty;

			if (string.IsNullOrEmpty(calltag) == true)
			{	//statobjから取得、これ使うのにはattachobjをcoll化が必要
				bookname = "共通";
                calltag = PublicMethod.StringBuild("アイテム入手時_", Random.Range(1, 3));
			}
			else //stageobjから取得
			{
				bookname = this.st_leveltag;
			}
			manager.TextWindowShow(bookname, calltag);
		}
	}

	public IEnumerator IInputSerif(bool issuccess)
	{
		// Picks the right or wrong prefix, then adds 1 or 2 at random, such as "入力_正解_2".
		string calltag = (issuccess) ? "入力_正解_" : "入力_間違う_";
		calltag = PublicMethod.StringBuild(calltag, Random.Range(1, 3));
		yield return manager.TextWindowEventShow("共通", calltag);
	}
	#endregion
}
