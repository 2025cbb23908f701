/*
 * Collects the inventory, armour and hotbar slot components into one list when the scene starts.
 * It refreshes two slots from a PlayerInventory's item array after an item moves.
 */
using System.Collections.Generic;
using UnityEngine;
using Survival.Management;
using Survival.Player;

namespace Survival.Player
{
    public class InventoryUI : MonoBehaviour
    {
        public Transform ItemsParent;
        public Transform ArmourParent;
        public Transform HotbarParent;
        [HideInInspector]
        public InventorySlot[] InventorySlots;
        [HideInInspector]
        public InventorySlot[] ArmourSlots;
        [HideInInspector]
        public InventorySlot[] HotbarSlots;
        public List<InventorySlot> Slots;

        /// <summary>
        /// Slots is filled in order: items panel, then armour, then hotbar. UpdateInventoryUI
        /// indexes both Slots and InventoryItems with the same number, so this order must match the
        /// inventory's layout. Slots must already be non-null, since it is never created here.
        /// </summary>
        void Start()
        {
            InventorySlots = ItemsParent.GetComponentsInChildren<InventorySlot>();

            foreach(InventorySlot _slot in InventorySlots)
            {
                Slots.Add(_slot);
            }

            ArmourSlots = ArmourParent.GetComponentsInChildren<InventorySlot>();

            foreach (InventorySlot _slot in ArmourSlots)
            {
                Slots.Add(_slot);
            }

            HotbarSlots = HotbarParent.GetComponentsInChildren<InventorySlot>();

            foreach (InventorySlot _slot in HotbarSlots)
            {
                Slots.Add(_slot);
            }
        }

        public void UpdateInventoryUI(PlayerInventory Inventory, int _prev, int _next)
        {
            // Only the two slots involved are updated. Every slot's icon is then put back to its
            // origin, which undoes any leftover drag offset.
            Slots[_prev].item = Inventory.InventoryItems[_prev];
            Slots[_next].item = Inventory.InventoryItems[_next];

            for(int i = 0; i < Slots.Count; i++)
            {
                Slots[i].ResetTransform();
            }
        }
    }

}
