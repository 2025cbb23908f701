/*
 * Holds an empty MessageManager component and the Message data type that the chat system sends.
 */
using Survival.Management;
using UnityEngine;

namespace Survival.Management
{
    public class MessageManager : MonoBehaviour
    {
        
    }

}

[System.Serializable]
public class Message
{
    public enum MESSAGETYPE {PLAYER, INFO};
    public string text;
    public MESSAGETYPE messageType;
}
