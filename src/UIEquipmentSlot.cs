/*
 * Item slot bound to one slot of an InvEquipment. It reads the shown item from that slot and swaps
 * items into it.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Slot (Equipment)")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		get
		{
			// Without an equipment reference, the slot shows as empty.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment, the given item is handed back unchanged, so nothing is stored.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
