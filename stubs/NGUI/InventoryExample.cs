// Stand-in for NGUI's inventory example scripts: base items, game items, equipment, item databases, item slots and storage.
using System.Collections.Generic;
using UnityEngine;

/// <summary>An item kind from a database: the slot it goes in and its level range.</summary>
[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulders,
		Bracers,
		Boots,
		Trinket
	}

	public int id16;

	public string name;

	public Slot slot = Slot.None;

	public int minItemLevel = 1;

	public int maxItemLevel = 50;
}

/// <summary>An item instance: its base item (by ID), quality and level.</summary>
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary
	}

	private readonly int mBaseItemID;
	private InvBaseItem mBaseItem;

	public Quality quality = Quality.Sturdy;

	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public InvBaseItem baseItem => mBaseItem ?? (mBaseItem = InvDatabase.FindByID(mBaseItemID));
}

/// <summary>The items worn, one per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	private readonly Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>Puts the item in its base item's slot and returns what was there (the item itself if it has no slot).</summary>
	public InvGameItem Equip(InvGameItem item)
	{
		InvBaseItem bi = item != null ? item.baseItem : null;
		return bi != null ? Replace(bi.slot, item) : item;
	}

	/// <summary>Puts the item (or nothing) in the slot and returns what was there; an item for another slot is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem bi = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || (bi != null && bi.slot != slot))
			return item;
		InvGameItem prev = GetItem(slot);
		mItems[slot] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		mItems.TryGetValue(slot, out InvGameItem item);
		return item;
	}
}

/// <summary>A database of base items; an item's 32-bit ID is the database ID in the high 16 bits and id16 in the low ones.</summary>
public class InvDatabase : MonoBehaviour
{
	public int databaseID;

	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>The active databases.</summary>
	public static InvDatabase[] list => Object.FindObjectsOfType<InvDatabase>();

	public static InvBaseItem FindByID(int id32)
	{
		foreach (InvDatabase db in list)
			if (db.databaseID == (id32 >> 16))
				return db.items.Find(bi => bi.id16 == (id32 & 0xFFFF));
		return null;
	}
}

/// <summary>A slot showing one item; a click picks its item up, or swaps in the item being carried.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	private static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (mDraggedItem != null || observedItem != null)
			mDraggedItem = Replace(mDraggedItem);
	}
}

/// <summary>Storage of up to maxItemCount items by slot index.</summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	private readonly List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) => slot < mItems.Count ? mItems[slot] : null;

	/// <summary>Puts the item in the slot and returns what was there; beyond maxItemCount the item is handed back.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot >= maxItemCount)
			return item;
		while (mItems.Count <= slot)
			mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}
