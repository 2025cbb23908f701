/*
 * Sends and shows chat lines for a player. Pressing Return with text builds a "[name]: text"
 * message and sends it to every client by RPC as bytes. Each client turns the bytes back into text
 * and adds a text object to the chat panel. Pressing Return with an empty, unfocused box opens the
 * box for typing.
 */
using Survival.Management;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Player
{
    public class PlayerChatbox : Photon.MonoBehaviour
    {
        /// <summary>
        /// The UIManager is searched for in the scene on every access.
        /// </summary>
        private UIManager Manager { get { return FindObjectOfType<UIManager>(); } } 

        // Use this for initialization
        void Start()
        {
            Manager.SetChatBox(false);
        }

        // Update is called once per frame
        void Update()
        {
            if(Input.GetKeyDown(KeyCode.Return))
            {
                // Return with text sends it. Return with an empty box only focuses the box, and
                // does nothing if it is already focused.
                if(Manager.GetChatBox().text != "")
                {
                    Message message = new Message();
                    message.text = "[" + GetComponent<PlayerBase>().DisplayName + "]: " + Manager.GetChatBox().text;
                    message.messageType = Message.MESSAGETYPE.PLAYER;
                    InvokeMessage(message);
                } else
                {
                    if(!Manager.GetChatBox().isFocused)
                    {
                        Manager.GetChatBox().interactable = true;
                        Manager.GetChatBox().ActivateInputField();
                    }
                }
            }
        }

        public void InvokeMessage(Message message)
        {
            // The text is turned into bytes before the box is cleared, so clearing does not affect
            // what is sent.
            byte[] newMessage = Util.StringToBytes(message.text);
            StartCoroutine(SendMessage(PhotonTargets.All, newMessage));
            Manager.GetChatBox().text = "";
            Manager.SetChatBox(false);
        }

        IEnumerator SendMessage(PhotonTargets targets, byte[] Message)
        {
            yield return new WaitUntil(() => Manager != null);
            // PhotonTargets.All includes the sender, so the sender's own message also arrives
            // through RpcMessage.
            photonView.RPC("RpcMessage", targets, Message);
        }

        [PunRPC]
        public void RpcMessage(byte[] Message, PhotonMessageInfo Info)
        {
            string messageRecieved = Util.BytesToString(Message);
            // Every received message is shown as a PLAYER message, including ones that were sent
            // as INFO.
            Message message = new Message { text = messageRecieved, messageType = global::Message.MESSAGETYPE.PLAYER };
            AddChatBox(message);
        }

        public void OnMessageRecieved()
        {
            Debug.Log("Message Recieved");
        }

        private void AddChatBox(Message message)
        {
            // A copy of the manager's text prefab is placed under the chat panel, and PlayerUI is
            // told that a message arrived.
            GameObject msg = Instantiate(Manager.GetTextObject(), Manager.GetChatPanel().transform);
            msg.GetComponent<TMP_Text>().text = message.text;
            GetComponent<PlayerUI>().RecieveMessage();
        }
    }

}
