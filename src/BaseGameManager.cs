using System.Collections;
using System.Collections.Generic;
using EscapeSystem;
using UI;
using UnityEngine;

/// <summary>
/// ステージの基底クラス。部屋、拡大表示、アップ画面、アイテム欄、ツールバー、会話、クリア、入力ロック
/// </summary>
public class BaseGameManager : MonoBehaviour
{
	#region エディタ設定項目
	[SerializeField] //クリア画面のフェード時間
	protected float fadetime;
	[SerializeField] //クリア画面をフェードで出すか
	protected bool clearanima;
	[SerializeField] //戻るボタンの無い部屋
	List<string> backhides;
	#endregion

	#region カスタムプロパティ
	protected string st_leveltag; //ステージのセリフ帳
	List<string> bgups = new List<string>();

	public bool IsInit { get; private set; }
	public bool IsCleared { get; protected set; }
	/// <summary>
	/// While set, taps on the room, its objects and close-ups are refused.
	/// </summary>
	public bool IsEventLock { get; private set; }

	public BgObjManager GetBgObj { get; private set; }
	public UpScreenManager GetUpScreen { get; private set; }
	public ItemManager GetItem { get; private set; }
	public UIManager GetUIManager { get; private set; }
	public TextWindow GetTextWindow { get; private set; }
	public StageClear GetClear { get; private set; }
	public CameraController GetCameraCon { get; private set; }

	public ToolBar GetToolBar
	{
		get { return GetUIManager.ToolBar; }
	}

	public bool IsBgUp
	{
		get { return bgups.Count > 0; }
	}
	#endregion

	public event System.Action<string> OnBgShowEvent;
	public event System.Action<string> OnBgCloseEvent;

	IEnumerator Start()
	{
		yield return IInit();
		IsInit = true;
		yield return IFadeEnd();
	}

	protected virtual IEnumerator IInit()
	{
		yield return CoroutineCommon.Start(LoadXmlUtility.ILoad());
		st_leveltag = SceneMerge.GetActiveSceneID("stage_");
		Session.Clear();
		GetBgObj = FindObjectOfType<BgObjManager>();
		GetUpScreen = FindObjectOfType<UpScreenManager>();
		GetItem = FindObjectOfType<ItemManager>();
		GetUIManager = FindObjectOfType<UIManager>();
		GetTextWindow = FindObjectOfType<TextWindow>();
		GetClear = FindObjectOfType<StageClear>();
		GetCameraCon = FindObjectOfType<CameraController>();
	}

	/// <summary>
	/// Clears the fade lock and waits until the screen is uncovered, as Home.Start does.
	/// </summary>
	protected virtual IEnumerator IFadeEnd()
	{
		CameraFade.IsFadeLock = false;
		yield return new WaitWhile(() => { return CameraFade.IsActive; });
	}

	protected virtual void Update()
	{
	}

	protected virtual void BgMovedEvent(string bgtag)
	{
	}

	#region 部屋
	/// <summary>
	/// BgMovedEvent is not called for the moves made during IInit: the stages' overrides use
	/// parts that IInit sets after its first move.
	/// </summary>
	public void BgMove(string leveltag, string bgtag)
	{
		string oldtag = GetBgObj.GetBgTag;
		GetBgObj.Show(leveltag, bgtag);
		if (oldtag != null && oldtag != bgtag && OnBgCloseEvent != null) OnBgCloseEvent(oldtag);
		if (OnBgShowEvent != null) OnBgShowEvent(bgtag);
		if (IsInit) BgMovedEvent(bgtag);
	}

	public bool IsBackHide(string bgtag)
	{
		return backhides.Contains(bgtag);
	}

	/// <summary>
	/// Opens the zoomed view tag over what is shown.
	/// </summary>
	public void BgUp(string tag)
	{
		GetBgObj.GetBgUp(tag).SetActive(true);
		bgups.Add(tag);
		if (OnBgShowEvent != null) OnBgShowEvent(tag);
	}

	/// <summary>
	/// Closes the zoomed view on top.
	/// </summary>
	public void OnBgUpClose()
	{
		if (!IsBgUp) return;
		string tag = bgups[bgups.Count - 1];
		bgups.RemoveAt(bgups.Count - 1);
		GetBgObj.GetBgUp(tag).SetActive(false);
		if (OnBgCloseEvent != null) OnBgCloseEvent(tag);
	}

	public void AllBgUpClose()
	{
		while (IsBgUp)
		{
			OnBgUpClose();
		}
	}
	#endregion

	#region セリフ
	public void TextWindowShow(string book, string tag)
	{
		GetTextWindow.Show(LoadXmlUtility.GetText(book, tag));
	}

	/// <summary>
	/// Ends when the player has closed the window.
	/// </summary>
	public IEnumerator TextWindowEventShow(string book, string tag)
	{
		TextWindowShow(book, tag);
		yield return new WaitWhile(() => { return GetTextWindow.IsActive; });
	}
	#endregion

	#region 入力ロック
	/// <summary>
	/// showui keeps the tool bar shown through the lock; the text window is never locked.
	/// </summary>
	public void EventLock(bool islock = true, bool showui = false)
	{
		IsEventLock = islock;
		GetToolBar.IsToolBarActive(ToolBarType.All, !islock || showui);
	}

	/// <summary>
	/// Locks the tool bar's buttons of that type.
	/// </summary>
	public void EventLock(ToolBarType type, bool islock = true)
	{
		GetToolBar.Lock(type, islock);
	}
	#endregion
}
