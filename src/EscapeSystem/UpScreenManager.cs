using System.Collections.Generic;
using UnityEngine;

namespace EscapeSystem
{
	/// <summary>
	/// アイテムや物のアップ画面。一度に一つだけ開く
	/// </summary>
	public class UpScreenManager : MonoBehaviour
	{
		[SerializeField]
		List<GameObject> upobjs;

		GameObject current;

		/// <summary>
		/// The close-up open, else empty.
		/// </summary>
		public string GetUpObjTag
		{
			get { return current == null ? string.Empty : current.name; }
		}

		public void Show(string tag)
		{
			AllClose(false);
			current = upobjs.Find(up => up.name == tag);
			current.SetActive(true);
		}

		/// <summary>
		/// The items are used up: their close-ups close if open.
		/// </summary>
		public void RemoveUpObj(string[] tags)
		{
			if (System.Array.IndexOf(tags, GetUpObjTag) >= 0)
			{
				AllClose(false);
			}
		}

		public void AllClose(bool issound)
		{
			if (current == null) return;
			if (issound) AudioController.Play("btn_close");
			current.SetActive(false);
			current = null;
		}

		/// <summary>
		/// The object on the child subtag of close-up tag; the close-up itself for an empty subtag.
		/// </summary>
		public IObjEvent GetUpObjEvent(string tag, string subtag)
		{
			return GetUpObjComponent<BgObjEvent>(tag, subtag);
		}

		public T GetUpObjComponent<T>(string tag, string subtag)
		{
			Transform up = upobjs.Find(obj => obj.name == tag).transform;
			if (!string.IsNullOrEmpty(subtag)) up = up.Find(subtag);
			return up.GetComponent<T>();
		}
	}
}
