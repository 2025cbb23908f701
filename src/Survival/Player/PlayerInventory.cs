/*
 * Keeps a player's 36 item slots and notifies the inventory UI after each change through
 * OnItemChanged, passing the inventory and the previous and new slot indices. Adding, removing,
 * moving and dropping all edit InventoryItems and then raise the event. Moves into armour slots
 * check the slot types of the scene's InventoryUI and accept only armour items. Dropping also
 * tells every client to enable the item's model and throws it from DropPoint.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace Survival.Player
{
	public class PlayerInventory : Photon.MonoBehaviour
	{
		public OnItemChangedDelegate OnItemChanged;
		[SerializeField] GameObject DropPoint;
		public Item[] InventoryItems;

		void Awake()
		{
			// Allocating here replaces any array set in the Inspector; slot indices run from 0 to
			// 35.
			InventoryItems = new Item[36];
			if (OnItemChanged == null)
			{
				// Subscribes the PlayerBase's inventory UI refresh when no handler is assigned
				// yet.
				OnItemChanged += GetComponent<PlayerBase>().InventoryUI.UpdateInventoryUI;
			}
		}

		public int GetNearestSlot()
		{
			for (int i = 0; i < InventoryItems.Length; i++)
			{
				if (InventoryItems[i] == null)
				{
					return i;
				}
			}
			// -1 means every slot is full; AddItem treats it as failure.
			return -1;
		}

		public int GetNearestArmourSlot()
		{
			for (int i = 0; i < FindObjectOfType<InventoryUI>().Slots.Count; i++)
			{
				if (FindObjectOfType<InventoryUI>().Slots[i].SlotType == InventorySlot.SLOTTYPE.ARMOUR)
				{
					if (FindObjectOfType<InventoryUI>().Slots[i].item == null)
					{
						return i;
					}
				}
			}
			return -1;
		}

		public bool AddItem(Item item)
		{
			int Slot = GetNearestSlot();
			if (Slot == -1) return false;
			// Default items are not stored, but the UI is still notified and the add still reports
			// success.
			if (!item.IsDefaultItem)
			{
				InventoryItems[Slot] = item;
			}
			OnItemChanged(this, 0, Slot);
			return true;
		}
		public void RemoveItem(Item item, int SlotID)
		{
			InventoryItems[SlotID] = null;
			OnItemChanged(this, 0, SlotID);
		}


		public void MoveItem(Item item, int _prev, int _next)
		{
			if (!item) return;
			// Slot types come from the first InventoryUI found in the scene, so these indices must
			// line up with that UI's Slots list.
			if (FindObjectOfType<InventoryUI>().Slots[_next].SlotType == InventorySlot.SLOTTYPE.ARMOUR) //Trying to move it somewhere else
			{
				if (item.IsArmour) //Moving it into equippable armour slot
				{
					InventoryItems[_prev] = null;
					InventoryItems[_next] = item;
					OnItemChanged(this, _prev, _next);
				}
				//Reset the slot
				else FindObjectOfType<InventoryUI>().Slots[_prev].ResetTransform();
			}
			else
			{
				// The move replaces whatever entry was at _next.
				InventoryItems[_prev] = null;
				InventoryItems[_next] = item;
				if (OnItemChanged == null)
				{
					Debug.LogError("[Error] Player Inventory not updating...", this);
					return;
				}
				OnItemChanged(this, _prev, _next);
			}
		}


		public void DropItem(Item item, int _ID)
		{
			if (item == null) return;
			if (photonView.isMine)
				item.Model.GetComponent<PhotonView>().RPC("EnableObject", PhotonTargets.All);
			else
				Debug.Log("Error");
			if (item && item.Model != null)
			{
				InventoryItems[_ID] = null;
				item.Model.transform.position = DropPoint.transform.position;
				item.Model.GetComponent<Rigidbody>().AddForce(Vector3.up * 5, ForceMode.Impulse);
			}
			OnItemChanged(this, 0, _ID);
		}






		public delegate void OnItemChangedDelegate(PlayerInventory Inventory, int _prev, int _next);
	}
}
