/*
 * On click, builds an item from a random template in the first database's list and equips it on
 * the assigned InvEquipment. It does nothing without equipment or with an empty list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int count = 12;

		// The random list index is also passed as the item's ID.
		int id = UnityEngine.Random.Range(0, items.Count);
		InvBaseItem template = items[id];
		InvGameItem item = new InvGameItem(id, template);
		// Quality index 0 to 11, since the upper bound is exclusive.
		item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, count);
		item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
		equipment.Equip(item);
	}
}
