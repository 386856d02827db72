/*
 * Item slot bound to index `slot` of a UIItemStorage. It reads and replaces the item at that
 * index.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Item Slot (Storage)")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	protected override InvGameItem observedItem
	{
		get
		{
			// Without a storage reference, the slot shows as empty.
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage, the given item is returned as is, so nothing is placed.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
