using System.Collections.Generic;
using EscapeSystem;
using UnityEngine;

namespace UI
{
	public enum ToolBarType
	{
		All,
		Top,
		Bottom,
	}

	public class UIManager : MonoBehaviour
	{
		[SerializeField]
		ToolBar toolbar;

		public ToolBar ToolBar
		{
			get { return toolbar; }
		}
	}

	/// <summary>
	/// 上段 (場所名とアイテム欄) と下段 (戻るボタン) のバー
	/// </summary>
	public class ToolBar : MonoBehaviour
	{
		[SerializeField]
		GameObject topbar;
		[SerializeField]
		TextMesh location;
		[SerializeField]
		Bottombar bottombar;

		HashSet<ToolBarType> locks = new HashSet<ToolBarType>();

		public Bottombar Bottombar
		{
			get { return bottombar; }
		}

		/// <summary>
		/// Shows the name of the room shown.
		/// </summary>
		public void SetLocation()
		{
			SetLocation(FindObjectOfType<BgObjManager>().GetBgTag);
		}

		public void SetLocation(string name)
		{
			location.text = name;
		}

		public void IsToolBarActive(ToolBarType type, bool isactive)
		{
			if (type != ToolBarType.Bottom) topbar.SetActive(isactive);
			if (type != ToolBarType.Top) bottombar.gameObject.SetActive(isactive);
		}

		/// <summary>
		/// Locks the buttons of that bar; All locks both.
		/// </summary>
		public void Lock(ToolBarType type, bool islock)
		{
			if (islock) locks.Add(type);
			else locks.Remove(type);
		}

		public bool IsLock(ToolBarType type)
		{
			return locks.Contains(ToolBarType.All) || locks.Contains(type);
		}
	}

	public class Bottombar : MonoBehaviour
	{
		public UIButtonObj back;
	}

	public class UIButtonObj : MonoBehaviour
	{
		/// <summary>
		/// Fired by a tap while the button is shown.
		/// </summary>
		public event System.Action OnEvent;

		public bool IsActive
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public void OnClick()
		{
			if (IsActive && OnEvent != null) OnEvent();
		}
	}

	/// <summary>
	/// 会話ウィンドウ。プレイヤーのタップで閉じる
	/// </summary>
	public class TextWindow : MonoBehaviour
	{
		[SerializeField]
		TextMesh text;

		public bool IsActive
		{
			get { return gameObject.activeSelf; }
		}

		public void Show(string line)
		{
			text.text = line;
			gameObject.SetActive(true);
		}

		public void OnClose()
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// クリア画面
	/// </summary>
	public class StageClear : MonoBehaviour
	{
		[SerializeField]
		SpriteRenderer cover;
		[SerializeField]
		GameObject screen;

		float fadetime;
		System.Action onend;

		public void FadeInit(float time, System.Action onend)
		{
			fadetime = time;
			this.onend = onend;
		}

		/// <summary>
		/// Fades out over the time given to FadeInit, then calls its onend.
		/// </summary>
		public void FadeStart()
		{
			StartCoroutine(IFade());
		}

		System.Collections.IEnumerator IFade()
		{
			Color color = Color.black;
			cover.enabled = true;
			for (float t = 0; t < fadetime; t += Time.deltaTime)
			{
				color.a = t / fadetime;
				cover.color = color;
				yield return null;
			}
			color.a = 1f;
			cover.color = color;
			if (onend != null) onend();
		}

		public void EventStart()
		{
			AudioController.Play("clear");
			screen.SetActive(true);
		}
	}

	public static class CharaSwitch
	{
		/// <summary>
		/// Switches the player's character, kept in PlayerPrefs.
		/// </summary>
		public static void Change()
		{
			int chara = PlayerPrefs.GetInt("chara") == 0 ? 1 : 0;
			PlayerPrefs.SetInt("chara", chara);
			Debug.Log(PublicMethod.StringBuild("chara: ", chara));
		}
	}
}
