using UnityEngine;

/// <summary>
/// Representation of an item slot within the item storage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Index into the storage; defaults to the first slot.
	/// </summary>
	public int slot = 0;

	/// <summary>
	/// Returns the item that the slot is observing.
	/// </summary>
	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// What happens when the item slot has been clicked.
	/// Take the item from the equipment slot, or replace it with the item from the cursor.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage, the passed item is returned and nothing is swapped.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
