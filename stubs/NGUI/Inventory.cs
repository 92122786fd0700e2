// Stand-in for NGUI's inventory example (not NGUI's code): item database, game items, equipment and an item slot.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

/// <summary>A list of base items. Every enabled database is listed, in the order it was enabled.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list
    {
        get
        {
            mList.RemoveAll(db => db == null);
            return mList.ToArray();
        }
    }

    void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    /// <summary>The item at index id of the first database; null when there is none.</summary>
    public static InvBaseItem FindByID(int id)
    {
        InvDatabase[] dbs = list;
        if (dbs.Length == 0 || dbs[0].items == null) return null;
        if (id < 0 || id >= dbs[0].items.Count) return null;
        return dbs[0].items[id];
    }
}

public class InvGameItem
{
    public enum Quality
    {
        Broken, Cursed, Damaged, Worn, Sturdy, Polished,
        Improved, Crafted, Superior, Enchanted, Epic, Legendary,
    }

    readonly int mBaseItemID;
    readonly InvBaseItem mBaseItem;

    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        mBaseItemID = id;
        mBaseItem = bi;
    }

    public int baseItemID { get { return mBaseItemID; } }
    public InvBaseItem baseItem { get { return mBaseItem; } }

    /// <summary>Quality then base name, e.g. "Epic Sword"; null without a base item.</summary>
    public string name
    {
        get { return mBaseItem == null ? null : quality + " " + mBaseItem.name; }
    }
}

/// <summary>What a character wears: one item per slot.</summary>
public class InvEquipment : MonoBehaviour
{
    readonly InvGameItem[] mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

    /// <summary>Puts the item into its base item's slot and returns what was there (null if the item has no slot).</summary>
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return null;
        return Replace(item.baseItem.slot, item);
    }

    /// <summary>Sets the slot and returns its previous item. An item that belongs in another slot
    /// (or any item for Slot.None) is not taken: it is returned unchanged.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None) return item;
        if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
        InvGameItem prev = mItems[(int)slot];
        mItems[(int)slot] = item;
        return prev;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        int i = (int)slot;
        return i > 0 && i < mItems.Length ? mItems[i] : null;
    }
}

/// <summary>Shows one item on its label; a click swaps it with the held item.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    public UILabel label;

    /// <summary>The item picked up by a click, waiting to be put into a slot (shared by all slots).</summary>
    protected static InvGameItem mDraggedItem;

    public static InvGameItem draggedItem
    {
        get { return mDraggedItem; }
        set { mDraggedItem = value; }
    }

    protected abstract InvGameItem observedItem { get; }

    /// <summary>Puts item into the slot and returns the item that leaves it.</summary>
    protected abstract InvGameItem Replace(InvGameItem item);

    // Public so the reflective lifecycle call and SendMessage find them on subclasses.
    public void Update()
    {
        if (label == null) return;
        InvGameItem item = observedItem;
        label.text = item != null ? item.name : "";
    }

    public void OnClick()
    {
        if (mDraggedItem != null)
        {
            mDraggedItem = Replace(mDraggedItem);
        }
        else if (observedItem != null)
        {
            mDraggedItem = Replace(null);
        }
    }
}
