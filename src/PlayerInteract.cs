/*
 * For the local player only, casts a ray from the mouse position when the Interact button is
 * pressed and passes the player to any Interactable it hits.
 */
using UnityEngine;

public class PlayerInteract : Photon.MonoBehaviour {
	
	// Update is called once per frame
	void Update () {

        if (!GetComponent<Survival.Player.PlayerBase>().View.isMine)
            return;

        AttemptInteract();
	}


    void AttemptInteract()
    {
        if(Input.GetButtonDown("Interact"))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit RHit;

            // The ray reaches at most 100 units. Only the first collider hit is checked, so an
            // object in front blocks any Interactable behind it.
            if(Physics.Raycast(ray, out RHit, 100f))
            {
                Interactable interactedObject = RHit.collider.GetComponent<Interactable>();

                if(interactedObject != null)
                {
                    interactedObject.OnInteract(GetComponent<Survival.Player.PlayerBase>());
                    
                }
            } else
            {
                return;
            }
        }
    }
}
