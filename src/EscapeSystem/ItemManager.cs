using System.Collections.Generic;
using UnityEngine;

namespace EscapeSystem
{
	public class ItemInfo
	{
		public string TexName;
		public string ItemName;

		public ItemInfo(string texname, string itemname)
		{
			TexName = texname;
			ItemName = itemname;
		}

		/// <summary>
		/// The item's close-up is named after the item.
		/// </summary>
		public string UpObjTag
		{
			get { return ItemName; }
		}
	}

	/// <summary>
	/// アイテム欄。持っているアイテムは Session にアイテム名のフラグが立つ
	/// </summary>
	public class ItemManager : MonoBehaviour
	{
		[SerializeField]
		List<SpriteRenderer> slots;

		List<ItemInfo> items = new List<ItemInfo>();

		/// <summary>
		/// isshow announces the pick-up; false adds the item quietly.
		/// </summary>
		public void ItemGet(ItemInfo info, bool isshow)
		{
			items.Add(info);
			Session.SetBool(info.ItemName, true);
			if (isshow) AudioController.Play("item_get");
			SlotUpdate();
		}

		public void ItemGet(string texname, string itemname, bool isshow)
		{
			ItemGet(new ItemInfo(texname, itemname), isshow);
		}

		public void ItemUsed(string[] itemnames)
		{
			foreach (string itemname in itemnames)
			{
				Session.SetBool(itemname, false);
			}
			items.RemoveAll(item => System.Array.IndexOf(itemnames, item.ItemName) >= 0);
			SlotUpdate();
		}

		public void ItemTexChange(string texname, string itemname)
		{
			items.Find(item => item.ItemName == itemname).TexName = texname;
			SlotUpdate();
		}

		/// <summary>
		/// A tap on an item opens its close-up.
		/// </summary>
		public void OnItem(int index)
		{
			if (index < items.Count)
			{
				FindObjectOfType<UpScreenManager>().Show(items[index].UpObjTag);
			}
		}

		/// <summary>
		/// Art is missing: each icon is a blank placeholder sprite of the texture's name.
		/// </summary>
		void SlotUpdate()
		{
			for (int i = 0; i < slots.Count; i++)
			{
				slots[i].sprite = i < items.Count ? new Sprite(items[i].TexName) : null;
				slots[i].enabled = i < items.Count;
			}
		}
	}
}
