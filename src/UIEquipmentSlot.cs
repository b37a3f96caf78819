using UnityEngine;

/// <summary>
/// Shows and swaps the item in one equipment slot. With no equipment set, it shows nothing.
/// </summary>
[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Returns the item that the slot is observing.
	/// </summary>
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// What happens when the item slot has been clicked.
	/// Take the item from the equipment slot, or replace it with the item from the cursor.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment, the item is handed back unchanged, so the cursor keeps it.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
