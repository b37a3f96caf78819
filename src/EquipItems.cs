using UnityEngine;

/// <summary>
/// Simple example script showing how the equipment can be used.
/// Attach this script to a button, and drop the items you want to the script's properties.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Start by creating items and assigning them to the equipment.
	/// </summary>

	void Start ()
	{
		// A null or empty list equips nothing, but the component still removes itself.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range with ints excludes the maximum, so quality falls in 0–11.
			int qualityChoices = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				// IDs missing from the database are skipped with a warning.
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					item.quality = (InvGameItem.Quality)(Random.Range(0, qualityChoices));
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}

		// One-shot: the script removes itself after equipping.
		Destroy(this);
	}
}
