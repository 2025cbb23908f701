using Survival.Player;
using UnityEngine;

/// <summary>
/// The protection of the items that lie in the armour slots.
/// </summary>
public class PlayerArmour : MonoBehaviour
{
    public float TotalProtection
    {
        get
        {
            float _total = 0f;
            Item[] _items = GetComponent<PlayerInventory>().InventoryItems;
            var _slots = FindObjectOfType<InventoryUI>().Slots;

            for (int i = 0; i < _slots.Count; i++)
            {
                if (_slots[i].SlotType == InventorySlot.SLOTTYPE.ARMOUR && _items[i] != null)
                    _total += _items[i].Protection;
            }
            return _total;
        }
    }
}
