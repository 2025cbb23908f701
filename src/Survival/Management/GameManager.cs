using System.Collections.Generic;
using Survival.Player;
using UnityEngine;

namespace Survival.Management
{
    /// <summary>
    /// Joins a room through Photon and creates the local player there. Keeps the players by their
    /// network id, and the scene's spawn points.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public Transform[] SpawnPoints;

        private static Dictionary<uint, PlayerBase> Players = new Dictionary<uint, PlayerBase>();

        void Start()
        {
            PhotonNetwork.ConnectUsingSettings("1.0");
        }

        void OnJoinedLobby()
        {
            PhotonNetwork.JoinOrCreateRoom("Survival", null, null);
        }

        void OnJoinedRoom()
        {
            GameObject _player = PhotonNetwork.Instantiate("Player", GetSpawnPosition(), Quaternion.identity, 0);
            PlayerBase _base = _player.GetComponent<PlayerBase>();
            _player.GetComponent<PlayerSetup>().OnJoinedRoom((uint)_base.View.viewID, PhotonNetwork.playerName, _base);
        }

        public static void RegisterPlayer(uint _netID, PlayerBase _player)
        {
            Players[_netID] = _player;
            _player.PlayerID = _netID;
        }

        public static void UnRegisterPlayer(uint _playerID)
        {
            Players.Remove(_playerID);
        }

        /// <summary>
        /// Null when no player has that id.
        /// </summary>
        public static PlayerBase GetPlayer(uint _playerID)
        {
            PlayerBase _player;
            Players.TryGetValue(_playerID, out _player);
            return _player;
        }

        public static Vector3 GetSpawnPosition()
        {
            Transform[] _points = FindObjectOfType<GameManager>().SpawnPoints;
            return _points[Random.Range(0, _points.Length)].position;
        }
    }
}
