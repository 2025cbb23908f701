// Stand-in for Photon PUN classic (not Photon's code). This process stands for the room and the
// server: there are no sockets. Connecting and joining succeed at once, callbacks reach
// MonoBehaviours by name, prefabs come from Resources, and an RPC runs on the view's object here.
// The host program plays the other players through Instantiate with an owner, Deliver and Receive.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    /// <summary>
    /// Offline imitation of PUN in which this client is also the room and the server; views, RPCs
    /// and stream updates reach local behaviours by reflection.
    /// </summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All }

public class RoomOptions { }

public class TypedLobby { }

public class PhotonPlayer
{
    public readonly int ID;
    public string NickName;

    public PhotonPlayer(int _id, string _nickName) { ID = _id; NickName = _nickName; }
}

public struct PhotonMessageInfo
{
    public PhotonPlayer sender;
}

public class PhotonStream
{
    readonly Queue<object> m_Data;
    public bool isWriting { get; private set; }

    public PhotonStream(bool _write, object[] _data) { isWriting = _write; m_Data = new Queue<object>(_data); }

    public void SendNext(object _value) { m_Data.Enqueue(_value); }
    public object ReceiveNext() { return m_Data.Dequeue(); }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int viewID;
    public PhotonPlayer owner;

    public bool isMine { get { return owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player; } }

    /// <summary>
    /// The target is ignored and the RPC runs only in this process, where PUN sends it to every
    /// client in the room.
    /// </summary>
    public void RPC(string _methodName, PhotonTargets _target, params object[] _parameters) { PhotonNetwork.Deliver(this, PhotonNetwork.player, _methodName, _parameters); }
    /// <summary>
    /// The target player is ignored and the RPC runs here, where PUN runs it only on that player.
    /// </summary>
    public void RPC(string _methodName, PhotonPlayer _targetPlayer, params object[] _parameters) { PhotonNetwork.Deliver(this, PhotonNetwork.player, _methodName, _parameters); }
}

public static class PhotonNetwork
{
    static int s_ViewCount;
    public static PhotonPlayer player = new PhotonPlayer(1, "");
    public static bool inRoom, isMasterClient;

    public static string playerName { get { return player.NickName; } set { player.NickName = value; } }

    /// <summary>
    /// The game version is unused and OnJoinedLobby is sent at once, where PUN connects
    /// asynchronously through a server.
    /// </summary>
    public static bool ConnectUsingSettings(string _gameVersion)
    {
        SendCallback("OnJoinedLobby");
        return true;
    }

    public static bool JoinOrCreateRoom(string _roomName, RoomOptions _options, TypedLobby _lobby)
    {
        inRoom = isMasterClient = true;
        SendCallback("OnJoinedRoom");
        return true;
    }

    public static bool LeaveRoom(bool _becomeInactive = true)
    {
        if (!inRoom) return false;
        inRoom = isMasterClient = false;
        SendCallback("OnLeftRoom");
        return true;
    }

    /// <summary>
    /// The group is ignored.
    /// </summary>
    public static GameObject Instantiate(string _prefabName, Vector3 _position, Quaternion _rotation, int _group)
    {
        return Instantiate(_prefabName, _position, _rotation, player);
    }

    /// <summary>Stand-in only: any player's Instantiate arriving here.</summary>
    public static GameObject Instantiate(string _prefabName, Vector3 _position, Quaternion _rotation, PhotonPlayer _owner)
    {
        var _go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(_prefabName), _position, _rotation, null);
        foreach (PhotonView _view in _go.GetComponentsInChildren<PhotonView>())
        {
            _view.owner = _owner;
            _view.viewID = _owner.ID * 1000 + ++s_ViewCount;
        }
        return _go;
    }

    public static void DestroyPlayerObjects(PhotonPlayer _player)
    {
        foreach (PhotonView _view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
        {
            if (_view.owner == _player)
                UnityEngine.Object.Destroy(_view.gameObject);
        }
    }

    /// <summary>Stand-in only: an RPC from the sender runs on the view's object.</summary>
    public static void Deliver(PhotonView _view, PhotonPlayer _sender, string _methodName, object[] _parameters)
    {
        _parameters = _parameters ?? new object[0];
        foreach (UnityEngine.MonoBehaviour _behaviour in _view.gameObject.m_Components.OfType<UnityEngine.MonoBehaviour>().ToArray())
        {
            MethodInfo _method = _behaviour.GetType().GetMethod(_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (_method == null || !_method.IsDefined(typeof(PunRPC))) continue;
            object[] _args = _method.GetParameters().Select((_p, i) => i >= _parameters.Length ? new PhotonMessageInfo { sender = _sender }
                : _parameters[i] is IConvertible ? Convert.ChangeType(_parameters[i], _p.ParameterType, CultureInfo.InvariantCulture) : _parameters[i]).ToArray();
            PlayerLoop.Invoke(_method, _behaviour, _args);
        }
    }

    /// <summary>Stand-in only: a state update from the view's owner.</summary>
    public static void Receive(PhotonView _view, params object[] _data)
    {
        var _stream = new PhotonStream(false, _data);
        foreach (UnityEngine.MonoBehaviour _behaviour in _view.gameObject.m_Components.OfType<UnityEngine.MonoBehaviour>().ToArray())
            PlayerLoop.Send(_behaviour, "OnPhotonSerializeView", _stream, new PhotonMessageInfo { sender = _view.owner });
    }

    /// <summary>Stand-in only: back to a fresh, unconnected client.</summary>
    public static void Reset()
    {
        inRoom = isMasterClient = false;
        player = new PhotonPlayer(1, "");
        s_ViewCount = 0;
    }

    static void SendCallback(string _name)
    {
        foreach (UnityEngine.MonoBehaviour _behaviour in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            if (_behaviour.enabled)
                PlayerLoop.Send(_behaviour, _name);
        }
    }
}
