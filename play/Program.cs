// The host program: it plays play/'s scene one frame at a time, as the Unity editor would, and reads
// one command a line from standard input until its end or "quit". The commands are in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Survival.Management;
using Survival.Player;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    public static class Program
    {
        public static void Main(string[] _args)
        {
            var _host = new Host(_args.Length > 0 ? _args[0] : "Player", Console.Out);
            string _line;
            while ((_line = Console.ReadLine()) != null && _line.Trim() != "quit")
                _host.Run(_line);
        }
    }

    public class Host
    {
        readonly TextWriter m_Out;
        readonly Dictionary<string, GameObject> m_Remotes = new Dictionary<string, GameObject>();

        public Host(string _playerName, TextWriter _out)
        {
            m_Out = _out;
            Scene.Build();
            PhotonNetwork.playerName = _playerName;
            PlayerLoop.Frame();
            PlayerLoop.Frame();
        }

        public void Run(string _line)
        {
            string[] _words = _line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (_words.Length == 0) return;
            string _rest = _line.Trim().Substring(_words[0].Length).Trim();
            switch (_words[0])
            {
                case "hold": Hold(int.Parse(_words[1]), _rest.Substring(_words[1].Length).Split(',')); break;
                case "pointer": Input.mousePosition = new Vector3(Number(_words[1]), Number(_words[2]), 0f); break;
                case "click": Click(_words[1], _words.Length > 2 ? _words[2] : null); break;
                case "drag": Drag(_words[1], _words.Length > 2 ? _words[2] : null); break;
                case "type": Input.inputString = _rest; PlayerLoop.Frame(); Input.inputString = ""; break;
                case "wait": Wait(Number(_words[1])); break;
                case "join": Join(_words[1]); break;
                case "move": PhotonNetwork.Receive(m_Remotes[_words[1]].GetComponent<PhotonView>(), new Vector3(Number(_words[2]), Number(_words[3]), Number(_words[4])), Quaternion.identity); break;
                case "rpc": PhotonNetwork.Deliver(Local().View, m_Remotes[_words[1]].GetComponent<PhotonView>().owner, _words[2], _words.Skip(3).ToArray<object>()); break;
                case "show": Show(); break;
                default: m_Out.WriteLine("unknown command: " + _words[0]); break;
            }
        }

        static float Number(string _text) { return float.Parse(_text, CultureInfo.InvariantCulture); }

        void Hold(int _frames, string[] _inputs)
        {
            foreach (string _input in _inputs.Select(_i => _i.Trim()).Where(_i => _i != ""))
            {
                string[] _pair = _input.Split('=');
                if (_pair.Length == 2) Input.Axes[_pair[0].Trim()] = Number(_pair[1]);
                else Input.Held.Add(_input);
            }
            Input.Pressed.UnionWith(Input.Held);
            for (int i = 0; i < _frames; i++)
            {
                PlayerLoop.Frame();
                Input.Pressed.Clear();
            }
            Input.Held.Clear();
            Input.Axes.Clear();
        }

        void Wait(float _seconds)
        {
            float _end = Time.time + _seconds;
            while (Time.time < _end - 0.0001f)
                PlayerLoop.Frame();
        }

        void Click(string _path, string _value)
        {
            GameObject _go = Find(_path);
            Button _button = _go.GetComponentInChildren<Button>();
            if (_value != null)
                _go.GetComponent<Slider>().value = Number(_value);
            else if (_button.interactable)
                _button.onClick.Invoke();
            PlayerLoop.Frame();
        }

        void Drag(string _from, string _to)
        {
            GameObject _source = Find(_from);
            var _data = new PointerEventData();
            _source.GetComponent<IBeginDragHandler>().OnBeginDrag(_data);
            if (_to != null)
            {
                var _target = (RectTransform)Find(_to).transform;
                Input.mousePosition = _target.position + (Vector3)_target.rect.center;
            }
            _source.GetComponent<IDragHandler>().OnDrag(_data);
            Image _hit = UnityEngine.Object.FindObjectOfType<Canvas>().GetComponentsInChildren<Image>().LastOrDefault(_image => _image.enabled && _image.raycastTarget
                && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)_image.transform, Input.mousePosition));
            _data.pointerCurrentRaycast.gameObject = _hit == null ? null : _hit.gameObject;
            _source.GetComponent<IEndDragHandler>().OnEndDrag(_data);
            PlayerLoop.Frame();
        }

        void Join(string _name)
        {
            var _player = new PhotonPlayer(m_Remotes.Count + 2, _name);
            m_Remotes[_name] = PhotonNetwork.Instantiate("Player", GameManager.GetSpawnPosition(), Quaternion.identity, _player);
            PlayerLoop.Frame();
        }

        static GameObject Find(string _path)
        {
            string[] _names = _path.Split('/');
            Transform _found = UnityEngine.Object.FindObjectsOfType<Transform>().Last(_t => _t.name == _names[0]);
            foreach (string _name in _names.Skip(1))
                _found = _found.Find(_name);
            return _found.gameObject;
        }

        static PlayerBase Local()
        {
            return UnityEngine.Object.FindObjectsOfType<PlayerBase>().FirstOrDefault(_player => _player.View.isMine);
        }

        public void Show()
        {
            UIManager _ui = UnityEngine.Object.FindObjectOfType<UIManager>();
            foreach (string _label in GUI.Labels)
                m_Out.WriteLine("label: " + _label);
            var _menus = new[] { _ui.GetPauseMenu(), _ui.GetInventoryMenu(), _ui.GetVideoSettingsMenu(), _ui.GetAudioSettingsMenu(), _ui.GetControlsMenu() };
            m_Out.WriteLine("open menus: " + string.Join(" ", _menus.Where(_menu => _menu.activeInHierarchy).Select(_menu => _menu.name)));
            if (_ui.GetScreenOverlay() != null)
                m_Out.WriteLine(Invariant($"overlay: alpha {_ui.GetScreenOverlay().color.a:F2}"));
            m_Out.WriteLine(Invariant($"health bar {_ui.GetHealthBar().fillAmount:F2}, hunger bar {_ui.GetHungerBar().fillAmount:F2}"));
            List<InventorySlot> _slots = UnityEngine.Object.FindObjectOfType<InventoryUI>().Slots;
            foreach (InventorySlot _slot in _slots.Where(_slot => _slot.item != null))
                m_Out.WriteLine($"slot {_slot.SlotID} ({_slot.SlotType}): {_slot.item.name}");
            foreach (Transform _box in UnityEngine.Object.FindObjectsOfType<Transform>().Where(_t => _t.name == "ItemDescriptionBox"))
                m_Out.WriteLine("description box: " + string.Join(" | ", _box.GetComponentsInChildren<TMP_Text>().Select(_text => _text.text))
                    + " [" + string.Join("] [", _box.GetComponentsInChildren<Button>().Select(_button => _button.name)) + "]");
            m_Out.WriteLine("chat panel " + (_ui.GetChatPanelParent().activeSelf ? "shown" : "hidden") + (_ui.GetChatBox().isFocused ? ", chat box focused: " + _ui.GetChatBox().text : ""));
            foreach (Transform _line in _ui.GetChatPanel().transform)
                m_Out.WriteLine("  " + _line.GetComponent<TMP_Text>().text);
            m_Out.WriteLine("cursor " + (Cursor.lockState == CursorLockMode.None ? "free" : "locked") + (PhotonNetwork.inRoom ? ", in a room" : ", not in a room"));
            foreach (GameObject _go in UnityEngine.Object.FindObjectsOfType<Transform>().Where(_t => _t.parent == null && !(_t is RectTransform)).Select(_t => _t.gameObject))
            {
                string _line = _go.name + " " + _go.transform.position;
                PlayerBase _player = _go.GetComponent<PlayerBase>();
                if (_player != null)
                {
                    float _pitch = _go.GetComponent<PlayerMovement>().MainCamera.transform.eulerAngles.x;
                    _line = Invariant($"player {_player.View.owner.NickName} {_go.transform.position} yaw {_go.transform.eulerAngles.y:F1} pitch {(_pitch > 180f ? _pitch - 360f : _pitch):F1} health {_go.GetComponent<PlayerVitals>().currentHealth:F1}");
                }
                if (_go.GetComponent<Renderer>() != null)
                    _line += Invariant($" _MotionAmount {_go.GetComponent<Renderer>().material.GetFloat(Shader.PropertyToID("_MotionAmount")) + 0f:F2}");
                m_Out.WriteLine(_line);
            }
        }

        static string Invariant(FormattableString _text) { return FormattableString.Invariant(_text); }
    }
}
