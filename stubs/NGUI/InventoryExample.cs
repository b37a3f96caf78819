// Stand-in for NGUI's inventory example scripts: the members that EquipItems, EquipRandomItem, InvAttachmentPoint,
// UIEquipmentSlot and UIStorageSlot name. Nothing in the game places those examples, so the bodies are plain.
using System.Collections.Generic;
using UnityEngine;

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

	public int minItemLevel = 1;

	public int maxItemLevel = 50;
}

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

	public Quality quality = Quality.Sturdy;

	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
	}
}

public class InvEquipment : MonoBehaviour
{
	/// <summary>
	/// Equip, Replace and GetItem here always return null and store nothing, unlike NGUI's
	/// InvEquipment, which keeps the item in its slot.
	/// </summary>
	public InvGameItem Equip(InvGameItem item) => null;

	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) => null;

	public InvGameItem GetItem(InvBaseItem.Slot slot) => null;
}

public class InvDatabase : MonoBehaviour
{
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list => Object.FindObjectsOfType<InvDatabase>();

	public static InvBaseItem FindByID(int id32) => null;
}

public abstract class UIItemSlot : MonoBehaviour
{
	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);
}

public class UIItemStorage : MonoBehaviour
{
	public InvGameItem GetItem(int slot) => null;

	public InvGameItem Replace(int slot, InvGameItem item) => null;
}
