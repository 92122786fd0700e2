using UnityEngine;

/// <summary>
/// Slot that specifically observes and replace the equipped item from an InvEquipment class.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Reference to the equipment responsible for more intelligent item switching.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// The type of equipment slot that this field represents.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Without an equipment reference the slot shows no item.
	/// </summary>
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Without an equipment reference the offered item is returned unchanged and nothing is
	/// swapped.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
