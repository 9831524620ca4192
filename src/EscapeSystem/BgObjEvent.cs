using System.Collections.Generic;
using UnityEngine;

namespace EscapeSystem
{
	public interface IObjEvent
	{
		bool IsActive { get; set; }
		bool IsRender { get; set; }
		bool IsColl { get; set; }
	}

	/// <summary>
	/// 背景・アップ画面に置かれたタップできる物
	/// </summary>
	public class BgObjEvent : MonoBehaviour, IObjEvent
	{
		/// <summary>
		/// The object's own active flag, whatever its parent's.
		/// </summary>
		public bool IsActive
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public bool IsRender
		{
			get { return GetSpriteRenderer.enabled; }
			set { GetSpriteRenderer.enabled = value; }
		}

		public bool IsColl
		{
			get { return GetComponent<Collider2D>().enabled; }
			set { GetComponent<Collider2D>().enabled = value; }
		}

		public SpriteRenderer GetSpriteRenderer
		{
			get { return GetComponent<SpriteRenderer>(); }
		}

		public Vector3 LocalScale
		{
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}

		public Vector3 Position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}
	}

	/// <summary>
	/// 部屋と拡大表示。部屋の親はその階
	/// </summary>
	public class BgObjManager : MonoBehaviour
	{
		[SerializeField]
		List<GameObject> rooms;
		[SerializeField]
		List<GameObject> bgups;

		/// <summary>
		/// The room shown.
		/// </summary>
		public string GetBgTag { get; private set; }

		/// <summary>
		/// Shows room bgtag of floor leveltag and hides every other room.
		/// </summary>
		public void Show(string leveltag, string bgtag)
		{
			foreach (GameObject room in rooms)
			{
				room.SetActive(room.name == bgtag && room.transform.parent.name == leveltag);
			}
			GetBgTag = bgtag;
		}

		public GameObject GetBgUp(string tag)
		{
			return bgups.Find(up => up.name == tag);
		}
	}

	/// <summary>
	/// アニメーションイベントで登録した処理を呼ぶ
	/// </summary>
	public class AddEventSystem : MonoBehaviour
	{
		List<System.Action> events = new List<System.Action>();

		public void AddEvent(System.Action action)
		{
			events.Add(action);
		}

		/// <summary>
		/// The animation event on this object calls this.
		/// </summary>
		void OnAnimationEvent()
		{
			foreach (System.Action action in events.ToArray())
			{
				action();
			}
		}
	}

	public static class InputEventTrigger
	{
		/// <summary>
		/// Where the pointer is on the room, in world units.
		/// </summary>
		public static Vector3 BgTapPoint;
	}
}
