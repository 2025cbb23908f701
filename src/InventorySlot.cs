/*
 * Handles one UI inventory slot. It shows or clears its item's icon every frame, and forwards use,
 * remove, select and drag actions to the local player's inventory, which is found by searching the
 * scene. A drag moves the icon with the pointer. On release, the slot under the pointer decides
 * whether the item is moved, dropped or left in place.
 */
using System;
using System.Linq;
using Survival.Management;
using Survival.Player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    public int SlotID;
    public Item item;
    public Image icon;
    public Button RemoveButton;
    private readonly Vector3 Offset = new Vector3(-150f, -50f, 0f);
    private Transform TmpParent;
    public Vector3 Origin
    {
        get
        {
            return Vector3.zero;
        }
    }
    private Survival.Player.PlayerBase LocalPlayer
    {
        get
        {
            // This is the first PlayerBase whose photonView is owned here. LINQ First throws if
            // there is none.
            return FindObjectsOfType<Survival.Player.PlayerBase>().First(_player => _player.photonView.isMine);
        }
    }
    public enum SLOTTYPE { INVENTORY, ARMOUR, HOTBAR }
    public SLOTTYPE SlotType;

    /// <summary>
    /// The item field drives the slot each frame, so code that only sets item still has the slot's
    /// icon updated or cleared.
    /// </summary>
    private void Update()
    {
        if (item != null)
            AddItemIcon(item);
        else
        {
            ClearSlot();
        }
    }

    public void AddItemIcon(Item newItem)
    {
        icon.sprite = item.icon;
        item = newItem;

        icon.enabled = true;
        RemoveButton.interactable = true;
    }

    public void ClearSlot()
    {
        item = null;
        icon.enabled = false;
        RemoveButton.interactable = false; 
    }

    public void ResetTransform()
    {
        icon.transform.localPosition = Origin;
    }

    public void OnRemoveButton()
    {
        // Each locally owned player drops the item and then removes it from the same slot index,
        // and the slot is cleared afterwards.
        foreach (Survival.Player.PlayerBase _player in FindObjectsOfType<Survival.Player.PlayerBase>())
        {
            if (_player.photonView.isMine)
            {               
                _player.Inventory.DropItem(item, SlotID);
                _player.Inventory.RemoveItem(item, SlotID);

                ClearSlot();
            }
        }
    }

    public void SelectItem()
    {
        LocalPlayer.GetComponent<Survival.Player.PlayerUI>().DisplayItemDescription
            (item, transform.position + Offset, SlotID);
    }

    public void UseItem(PlayerInventory Inventory)
    {
        if (item != null)
        {
            item.Use(Inventory, SlotID);
        }
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        // Turning off raycasting on the dragged icon lets the pointer raycast hit whatever lies
        // beneath it, which OnEndDrag reads.
        icon.raycastTarget = false;
        TmpParent = icon.transform.parent;
        // The original parent is kept in TmpParent so OnEndDrag can put the icon back. The icon is
        // attached to the InventoryUI transform while it follows the mouse.
        icon.transform.SetParent(FindObjectOfType<InventoryUI>().transform);
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        icon.transform.position = Input.mousePosition;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        icon.raycastTarget = true;
        icon.transform.SetParent(TmpParent);

        InventorySlot targetSlot = null;
        GameObject targetItem = null;
        InventoryUI inventory = FindObjectOfType<InventoryUI>();

        try
        {
            // The target slot is found from the hit object's first child, whose grandparent must
            // hold an InventorySlot. If nothing was hit, or the object has no child, an exception
            // is thrown and the item is dropped.
            targetItem = eventData.pointerCurrentRaycast.gameObject.transform.GetChild(0).gameObject;
            targetSlot = targetItem.transform.parent.parent.GetComponent<InventorySlot>();
        } catch(Exception)
        {
            LocalPlayer.Inventory.DropItem(item, SlotID);
            ResetTransform();
        }

        // With no target slot the icon returns to its origin. Otherwise the item is moved when
        // Util.InsideRect is true for any of the items, armour or hotbar panels, and is dropped if
        // none of them is.
        if(targetSlot == null)
        {
            ResetTransform();

        } else if(Util.InsideRect(inventory.ItemsParent.GetComponent<RectTransform>()) ||
            Util.InsideRect(inventory.ArmourParent.GetComponent<RectTransform>()) ||
            Util.InsideRect(inventory.HotbarParent.GetComponent<RectTransform>()))
        {
            LocalPlayer.Inventory.MoveItem(item, SlotID, targetSlot.SlotID);
        }
        else
        {
            LocalPlayer.Inventory.DropItem(item, SlotID);
        }
    }

}
