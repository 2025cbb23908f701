/*
 * World object holding an item that a player can pick up through the Interactable flow. A
 * successful pickup hides the object on every client through an RPC.
 */
using UnityEngine;
using Survival.Player;
using Survival.Management;
using System.Linq;

public class ItemPickup : Interactable
{
    public Item item;
    
    private void Awake()
    {
        // The item is copied so that setting Model changes this copy rather than the shared asset.
        // Without an item, only this component is destroyed.
        if (item != null)
            item = Instantiate(item);
        else
            Destroy(this);
    }

    public override void Interact()
    {
        base.Interact();

        PickUp();
    }

    void PickUp()
    {
        if(Player.Inventory.AddItem(item))
        {
            item.Model = gameObject;
            // Only the owning client sends the RPC, so the object is hidden once for all clients.
            if (Player.View.isMine)
                photonView.RPC("DisableObject", PhotonTargets.All, null);
        }
    }


    [PunRPC]
    void DisableObject()
    {
        gameObject.SetActive(false);
    }

    [PunRPC]
    public void EnableObject()
    {
        gameObject.SetActive(true);
    }
}
