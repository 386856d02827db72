// Small working replacement for NGUI's inventory example classes that the game extends and calls:
// InvBaseItem (an item template), InvGameItem (an item made from one), InvDatabase, InvEquipment,
// UIItemStorage, and UIItemSlot, whose click swaps the item in hand with the slot's.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }
    public int id16;
    public string name;
    public Slot slot;
    public int minItemLevel = 1, maxItemLevel = 50;
}

public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    public int id { get; }
    public InvBaseItem baseItem { get; }
    public string name => baseItem == null ? null : quality + " " + baseItem.name;
    public InvGameItem(int id, InvBaseItem baseItem) { this.id = id; this.baseItem = baseItem; }
}

public class InvDatabase : MonoBehaviour
{
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    /// <summary>The databases of the scene.</summary>
    public static InvDatabase[] list => FindObjectsOfType(typeof(InvDatabase)) as InvDatabase[];

    /// <summary>An id holds the database in its high 16 bits and the item's id16 in the low ones.</summary>
    public static InvBaseItem FindByID(int id32)
    {
        InvDatabase db = list.FirstOrDefault(d => d.databaseID == (id32 >> 16));
        return db?.items.FirstOrDefault(i => i.id16 == (id32 & 0xFFFF));
    }
}

public class InvEquipment : MonoBehaviour
{
    readonly Dictionary<InvBaseItem.Slot, InvGameItem> puestos = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    /// <summary>Puts the item in its slot and hands back what was there.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        puestos.TryGetValue(slot, out InvGameItem antes);
        if (item == null) puestos.Remove(slot); else puestos[slot] = item;
        return antes;
    }

    public InvGameItem Equip(InvGameItem item) => item?.baseItem == null ? item : Replace(item.baseItem.slot, item);
    public InvGameItem GetItem(InvBaseItem.Slot slot) => puestos.TryGetValue(slot, out InvGameItem i) ? i : null;
}

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    readonly Dictionary<int, InvGameItem> guardados = new Dictionary<int, InvGameItem>();

    public InvGameItem GetItem(int slot) => guardados.TryGetValue(slot, out InvGameItem i) ? i : null;

    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= maxItemCount) return item;
        InvGameItem antes = GetItem(slot);
        if (item == null) guardados.Remove(slot); else guardados[slot] = item;
        return antes;
    }
}

public abstract class UIItemSlot : MonoBehaviour
{
    /// <summary>The item in the player's hand, carried from slot to slot.</summary>
    public static InvGameItem mDraggedItem;
    public UILabel label;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        if (mDraggedItem != null) mDraggedItem = Replace(mDraggedItem);
        else if (observedItem != null) mDraggedItem = Replace(null);
        Muestra();
    }

    void Update() => Muestra();

    void Muestra()
    {
        if (label != null) label.text = observedItem?.name ?? "";
    }
}
