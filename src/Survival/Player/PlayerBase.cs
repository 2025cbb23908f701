using Survival.Management;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Player
{
    /// <summary>
    /// The player's root component: the other scripts reach its view, inventory and name through it.
    /// On the owning client it joins the player's UI to the scene's menus.
    /// </summary>
    public class PlayerBase : Photon.MonoBehaviour
    {
        public string DisplayName;
        public uint PlayerID;

        public PhotonView View { get { return photonView; } }
        public PlayerInventory Inventory { get { return GetComponent<PlayerInventory>(); } }
        public InventoryUI InventoryUI { get { return FindObjectOfType<InventoryUI>(); } }

        void Start()
        {
            if (!photonView.isMine) return;

            PlayerUI _ui = GetComponent<PlayerUI>();
            _ui.UpdateUI += _ui.CheckForInput;
            _ui.UpdateUI += _ui.CheckForUI;
            _ui.UpdateUI += _ui.UpdateHealthBar;
            _ui.UpdateUI += _ui.UpdateHungerBar;
            _ui.UpdateUI += _ui.UpdateChatBox;

            UIManager _manager = FindObjectOfType<UIManager>();
            _manager.GetVideoSettingsButton().onClick.AddListener(_ui.ToggleVideoSettings);
            _manager.GetAudioSettingsButton().onClick.AddListener(_ui.ToggleAudioSettings);
            _manager.GetControlsButton().onClick.AddListener(_ui.ToggleControlsSettings);
            _manager.GetMaximumFPSSlider().onValueChanged.AddListener(delegate { _ui.OnMaxFPSSliderValueChanged(); });
            _manager.GetPauseMenu().transform.Find("Leave").GetComponent<Button>().onClick.AddListener(_ui.LeaveGame);
        }
    }
}
