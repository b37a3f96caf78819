using UnityEngine;

/// <summary>
/// Simple example script showing how the equipment can be used.
/// Attach this script to a button, and drop the items you want to the script's properties.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	/// <summary>
	/// Start creating items and assigning them to the equipment.
	/// </summary>

	void OnClick ()
	{
		// Without a target equipment, a click does nothing.
		if (equipment == null) return;

		// Since there is only one database, we can simply access it via its list.
		System.Collections.Generic.List<InvBaseItem> items = InvDatabase.list[0].items;

		// Quick sanity check in case the database is empty
		if (items.Count == 0) return;

		// Number of available quality options
		int qualityChoices = 12;

		// Randomly choose a base item
		int i = UnityEngine.Random.Range(0, items.Count);
		// Random.Range excludes the maximum, so i is always a valid index. For example, Count 5
		// gives 0–4.
		InvBaseItem bi = items[i];

		// The first parameter is the chosen item's index in the database list.
		InvGameItem item = new InvGameItem(i, bi);

		// For this example, each item's quality is set randomly
		item.quality = (InvGameItem.Quality)(UnityEngine.Random.Range(0, qualityChoices));

		// Each item also gets a random level
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);

		// Swap out the item
		equipment.Equip(item);
	}
}
