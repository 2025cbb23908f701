/*
 * ScriptableObject asset describing an inventory item. Use either adds Nourishment to the owner's
 * PlayerVitals hunger and removes the item, or moves armour into an armour slot.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "Inventory/Item")]
public class Item : ScriptableObject
{
    public enum ARMOURTYPE {Helmet, Chestpiece, LegPiece, Boots };
    public ARMOURTYPE ArmourType;

    [HideInInspector]
    public GameObject Model;
    public new string name = "New Item";
    public string Description = "";
    public Sprite icon = null;
    public bool IsDefaultItem = false;
    public bool IsConsumable = false;
    public bool IsArmour = false;
    public float Nourishment = 0f;
    public int Protection = 0;

    public void Use(Survival.Player.PlayerInventory Inventory, int SlotID)
    {
        // IsConsumable is checked first, so an item flagged as both consumable and armour is
        // consumed. An item that is neither does nothing.
        if(IsConsumable)
        {
            ConsumeItem(Inventory);
            Inventory.RemoveItem(this, SlotID);
        } else if(IsArmour)
        {
            Equip(Inventory, SlotID);
        }
    }

    private void ConsumeItem(Survival.Player.PlayerInventory Inventory)
    {
        if(IsConsumable)
        {
            Inventory.GetComponent<PlayerVitals>().currentHunger += Nourishment;
        }
    }

    private void Equip(Survival.Player.PlayerInventory Inventory, int SlotID)
    {
        // The target slot index comes from the inventory's GetNearestArmourSlot.
        Inventory.MoveItem(this, SlotID, Inventory.GetNearestArmourSlot());
    }
}
