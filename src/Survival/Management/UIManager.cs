/*
 * Holds serialized references to the scene's HUD, chat, inventory, settings and pause widgets and
 * hands them out through getters, so player scripts that find it at runtime can drive the shared
 * UI. It persists across scene loads and caches its own Canvas in Start. IsUI reports whether the
 * chat box has focus or any menu is open, which PlayerUI uses to set the cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Survival.Management
{
	public class UIManager : MonoBehaviour
	{
		/// <summary>
		/// Canvas on this same GameObject; it is filled in by Start, so GetCanvas returns null
		/// before Start has run.
		/// </summary>
		Canvas CanvasUI;


		#region Inventory
		[SerializeField, Header("Inventory")]
		GameObject ItemDescriptionBox;
		#endregion
		#region Chat
		[SerializeField, Header("Chat")] private TMP_InputField ChatBox;
		[SerializeField] private GameObject ChatPanel;
		[SerializeField] private GameObject ChatPanelParent;
		[SerializeField] private GameObject TextObject;
		#endregion
		#region Settings Menu
		[SerializeField, Header("Settings Menu")] Button VideoSettingsButton;
		[SerializeField] Button AudioSettingsButton;
		[SerializeField] Button ControlsButton;
		[SerializeField] GameObject ControlsMenu;
		[SerializeField] GameObject VideoSettingMenu;
		[SerializeField] GameObject AudioSettingMenu;
		[SerializeField] Slider MaximumFPSSlider;
		#endregion
		#region Vitals
		[SerializeField, Header("Vitals")] Image HealthBar;
		[SerializeField] Image HungerBar;
		#endregion
		#region Other
		[SerializeField, Header("Other")] GameObject PauseMenu;
		[SerializeField] Image ScreenOverlay;
		[SerializeField] GameObject InventoryMenu;
		#endregion




		private void Awake()
		{
			//Dont destroy this game object upon loading a new scene!
			DontDestroyOnLoad(this);
		}

		void Start()
		{
			CanvasUI = GetComponent<Canvas>();
		}

		public GameObject GetItemDescriptionBox()
		{
			return ItemDescriptionBox;
		}

		public Canvas GetCanvas()
		{
			return CanvasUI;
		}

		public TMP_InputField GetChatBox()
		{
			return ChatBox;
		}

		public void SetChatBox(bool _value)
		{
			// Only changes whether the chat field accepts typing; the field stays visible either
			// way.
			GetChatBox().interactable = _value;
		}

		public GameObject GetChatPanel()
		{
			return ChatPanel;
		}

		public GameObject GetChatPanelParent()
		{
			return ChatPanelParent;
		}

		public GameObject GetTextObject()
		{
			return TextObject;
		}

		public Button GetVideoSettingsButton()
		{
			return VideoSettingsButton;
		}

		public Button GetAudioSettingsButton()
		{
			return AudioSettingsButton;
		}

		public Button GetControlsButton()
		{
			return ControlsButton;
		}

		public GameObject GetPauseMenu()
		{
			return PauseMenu;
		}

		public Image GetScreenOverlay()
		{
			return ScreenOverlay;
		}

		public GameObject GetInventoryMenu()
		{
			return InventoryMenu;
		}

		public GameObject GetControlsMenu()
		{
			return ControlsMenu;
		}

		public GameObject GetVideoSettingsMenu()
		{
			return VideoSettingMenu;
		}

		public GameObject GetAudioSettingsMenu()
		{
			return AudioSettingMenu;
		}

		public Slider GetMaximumFPSSlider()
		{
			return MaximumFPSSlider;
		}
		public Image GetHealthBar()
		{
			return HealthBar;
		}
		public Image GetHungerBar()
		{
			return HungerBar;
		}
		
		public bool IsUI()
		{
			// Returns true when the chat field has focus or any of the five menus is active in the
			// hierarchy. Every one of these references must be assigned, or the check throws.
			return GetChatBox().isFocused || GetPauseMenu().activeInHierarchy || GetInventoryMenu().activeInHierarchy 
				|| GetVideoSettingsMenu().activeInHierarchy || GetAudioSettingsMenu().activeInHierarchy || GetControlsMenu().activeInHierarchy;
		}

		public void ChangeState(GameObject UIObject, bool State)
		{
			// Lets callers show or hide any UI object through the manager.
			UIObject.SetActive(State);
		}
	}
}
