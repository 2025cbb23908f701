/*
 * Prepares a networked player when it spawns. Copies owned by other clients have the listed
 * components disabled and are moved onto the "RemotePlayer" layer. The owning client registers the
 * player with GameManager on joining, sets its name and announces the join in chat. Disabling the
 * component unregisters the player.
 */
using Survival.Management;
using UnityEngine;

namespace Survival.Player
{
    [RequireComponent(typeof(PlayerBase))]
    public class PlayerSetup : Photon.MonoBehaviour
    {
        [SerializeField]
        Behaviour[] PlayerComponents;

        // Use this for initialization
        void Start()
        {
            // Owned copies keep their components and layers unchanged.
            if (!photonView.isMine)
            {
                DisableComponents();

                ChangeLayersRecursively(transform, "RemotePlayer");
            }
        }

        // Update is called once per frame
        void Update()
        {
            if(!photonView.isMine)
            {
            }
        }

        public void OnJoinedRoom(uint netID, string username, PlayerBase player)
        {
            // Only the owning client registers and announces, so each join is announced once.
            if (!photonView.isMine)
                return;

            // The player must be registered before CmdSetUsername, which finds it by netID. The
            // join message then reads DisplayName after it has been set.
            GameManager.RegisterPlayer(netID, player);
            CmdSetUsername(netID, username);

            Message message = new Message();
            message.text = "[INFO]: " + player.DisplayName + " has joined the game!";
            message.messageType = Message.MESSAGETYPE.INFO;
            GetComponent<PlayerChatbox>().InvokeMessage(message);
        }

        void CmdSetUsername(uint _playerID, string _username)
        {
            PlayerBase _player = GameManager.GetPlayer(_playerID);

            if(_player != null)
            {
                _player.DisplayName = _username;
            } else
            {
                Debug.LogError("Player was not found...");
            }
        }

        public static void ChangeLayersRecursively(Transform trans, string name)
        {
            trans.gameObject.layer = LayerMask.NameToLayer(name);

            foreach (Transform child in trans)
            {
                // The first child that has a Canvas ends the loop, so that child and any later
                // siblings keep their layer.
                if (child.GetComponent<Canvas>())
                    break;

                ChangeLayersRecursively(child, name);
            }
        }

        private void OnDisable()
        {
            // This runs on every client, remote copies included, and uses the PlayerID from
            // PlayerBase.
            GameManager.UnRegisterPlayer(GetComponent<PlayerBase>().PlayerID);
        }

        public void DisableComponents()
        {
            for (int i = 0; i < PlayerComponents.Length; i++)
            {
                PlayerComponents[i].enabled = false;
            }
        }

    }
}
