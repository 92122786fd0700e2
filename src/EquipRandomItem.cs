using UnityEngine;

/// <summary>
/// Example script showing how one can request the equipment to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	////////////////////////////////////////////////////////////////////////////////////////////
	// this sample code is used when button "weapon" is clicked, requesting equip a random item
	///////////////////////////////////////////////////////////////////////////////////////////
	
	void OnClick()
	{
		if (equipment == null) return;
		// Only the first database is used, so InvDatabase.list must hold at least one entry.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;
		
		int max = 12;
		// The int Random.Range excludes Count, so the index is always in range.
		int index = UnityEngine.Random.Range(0, list.Count);
		InvBaseItem bi = list[index];

		// The list position is passed as the item id.
		InvGameItem item = new InvGameItem(index, bi);
		item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, max);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
