/*
 * On Start, equips one generated item per configured ID on this object's InvEquipment, adding that
 * component if it is missing. Each found template becomes an item with a random quality index from
 * 0 to 11 and a random level within the template's min and max. Unknown IDs are logged and
 * skipped. The component then destroys only itself, so it runs once.
 */
using UnityEngine;

public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int count = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				var template = InvDatabase.FindByID(id);

				if (template != null)
				{
					var item = new InvGameItem(id, template);
					// The int Random.Range excludes its upper bound, so count 12 yields indices 0
					// to 11.
					item.quality = (InvGameItem.Quality) UnityEngine.Random.Range(0, count);
					item.itemLevel = NGUITools.RandomRange(template.minItemLevel, template.maxItemLevel);
					equipment.Equip(item);
				}
				else
				{
					Debug.LogWarning("Can't resolve the item ID of " + id);
				}
			}
		}
		// This removes only this component, not the game object, so the generated equipment stays.
		Destroy(this);
	}
}
