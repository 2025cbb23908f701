/*
 * Links an inventory slot's child button to the slot's SelectItem, and removes the player's item
 * description when told to stop or when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDescription : MonoBehaviour
{
    private Button ItemButton { get { return GetComponentInChildren<Button>(); } }
    private Coroutine CurrentCoroutine = null;
    private Item CurrentItem { get { return GetComponent<InventorySlot>().item; } }
    private int SlotID { get { return GetComponent<InventorySlot>().SlotID; } }

    private void Awake()
    {
        // Each click looks up the InventorySlot again and asks it to show its description.
        ItemButton.onClick.AddListener(delegate
        {
            GetComponent<InventorySlot>().SelectItem();
        });
    }

    public void StopCoroutines()
    {
        if(CurrentCoroutine != null)
            StopCoroutine(CurrentCoroutine);

        FindObjectOfType<Survival.Player.PlayerUI>().RemoveItemDescription();
    }

    private void OnDisable()
    {
        // The description is removed on disable only while CurrentCoroutine is set.
        if(CurrentCoroutine != null)
        {
            StopCoroutines();
        }
    }
}
