/*
 * Base class for objects a player can use. OnInteract records the player and raises a flag, and
 * the next Update calls the overridable Interact once, if that player is within one unit. The flag
 * is cleared whether or not Interact runs.
 */
using Survival.Player;
using UnityEngine;

[System.Serializable]
public class Interactable : Photon.MonoBehaviour
{
    [HideInInspector]
    protected PlayerBase Player;
    public bool HasInteracted = false;

    public virtual void Interact()
    {
        //This method is overridden by the child class...
    }

    public void OnInteract(PlayerBase player)
    {
        Player = player;
        HasInteracted = true;
        Debug.Log("OnInteract");
    }

    private void Update()
    {
        // When a player is recorded and that player is controlled by a remote client, the check is
        // skipped.
        if (Player != null)
        {
            if (!Player.View.isMine)
            {
                return;
            }
        }

        if (HasInteracted)
        {
            HasInteracted = false;
            float distance = Vector3.Distance(Player.transform.position, transform.position);

            // Interact runs only within 1 world unit, measured between the two transform
            // positions.
            if (distance <= 1f)
            {
                Debug.Log("Interact");
                Interact();
            }
            else
            {
                return;
            }
        }
    }
}
