using UnityEngine;

/// <summary>
/// Example script showing how one can request the equipment to equip a list of items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();

			// The equipment component is added if the object lacks one.
			if (eq == null)
			{
				eq = gameObject.AddComponent<InvEquipment>();
			}

			// The int Random.Range excludes the upper bound, so quality is 0 to 11.
			int max = 12;

			// For each specified item, try to find it and equip it
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					item.quality = (InvGameItem.Quality)Random.Range(0, max);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		// The component removes itself after one pass, even when the list is empty, so items are
		// equipped only once.
		Destroy(this);
	}
}
