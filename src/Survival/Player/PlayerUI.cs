/*
 * Runs the owning player's HUD and menus against the scene's UIManager, which it looks up on every
 * access. Each frame the owner invokes whatever methods are attached to UpdateUI, and Start fades
 * the screen overlay out and hides the chat panel. Menu toggles pass each menu's new open state to
 * PlayerState's cursor handling. The item description popup wires its Use, Drop and Exit buttons
 * to the inventory for the clicked slot.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Survival.Management;
using UnityEngine.SceneManagement;
namespace Survival.Player
{
	public class PlayerUI : MonoBehaviour
	{
		public UpdateUIDelegate UpdateUI;

		private Color ScreenOverlayColor;

		GameObject ItemDescription;

		public readonly Vector2 ItemDescriptionOffset = new Vector2(-150, 0);

		private static readonly float IntroFadeRate = 2.0f;

		float MessageTimer = 0.0f;


		UIManager Manager { get { return FindObjectOfType<UIManager>(); } }

		void Start()
		{
			// Remote copies skip the fade and the chat setup, so only the local screen is touched.
			if (!GetComponent<PlayerBase>().photonView.isMine) return;
			StartCoroutine(ScreenFadeIn());
			Manager.ChangeState(Manager.GetChatPanelParent().gameObject, false);
		}

		private void Update()
		{
			if (!GetComponent<PlayerBase>().photonView.isMine) return;
			if (UpdateUI != null) UpdateUI();
		}

		public void CheckForUI()
		{
			if (Manager.IsUI())
			{
				GetComponent<PlayerState>().SetCursor(true);
			}
			else
			{
				GetComponent<PlayerState>().SetCursor(false);
			}
		}

		public void CheckForInput()
		{
			if (Input.GetButtonDown("Cancel"))
			{
				// Cancel closes everything when the pause menu or a settings submenu is open;
				// otherwise it opens the pause menu.
				if (Manager.GetPauseMenu().activeSelf || Manager.GetVideoSettingsMenu().activeInHierarchy || Manager.GetAudioSettingsMenu().activeInHierarchy || Manager.GetControlsMenu().activeInHierarchy)
				{
					CloseAllUI();
				}
				else
				{
					ToggleMenu(Manager.GetPauseMenu());
				}
			}

			if (Input.GetButtonDown("Inventory")) ToggleMenu(Manager.GetInventoryMenu());
		}

		public void CloseAllUI()
		{
			ToggleMenu(Manager.GetPauseMenu(), false);
			ToggleMenu(Manager.GetInventoryMenu(), false);
			ToggleMenu(Manager.GetVideoSettingsMenu(), false);
			ToggleMenu(Manager.GetAudioSettingsMenu(), false);
			ToggleMenu(Manager.GetControlsMenu(), false);
		}

		public void ToggleMenu(GameObject menu)
		{
			menu.SetActive(!menu.activeSelf);
			GetComponent<PlayerState>().SetCursor(menu.activeSelf);
		}

		public void ToggleMenu(GameObject menu, bool value)
		{
			menu.SetActive(value);
			GetComponent<PlayerState>().SetCursor(value);
		}

		public bool GetMenu(GameObject menu)
		{
			return menu.activeSelf;
		}

		IEnumerator ScreenFadeIn()
		{
			yield return new WaitUntil(() => Manager.GetScreenOverlay() != null);

			// t runs from 0 to 2 seconds, but Lerp clamps t to 1, so alpha reaches 0 after one
			// second and stays there until the overlay is destroyed.
			for (float t = 0.0f; t < IntroFadeRate; t += Time.deltaTime)
			{
				Manager.GetScreenOverlay().color = new Color(0, 0, 0, Mathf.Lerp(1, 0, t));
				yield return new WaitForEndOfFrame();

			}
			Destroy(Manager.GetScreenOverlay().gameObject);
		}

		public void RecieveMessage()
		{
			// Keeps the chat panel visible for five seconds, counted down by UpdateChatBox.
			MessageTimer = 5.0f;
		}

		public void ToggleVideoSettings()
		{
			ToggleMenu(Manager.GetPauseMenu(), false);
			ToggleMenu(Manager.GetVideoSettingsMenu());
		}

		public void ToggleAudioSettings()
		{
			ToggleMenu(Manager.GetPauseMenu(), false);
			ToggleMenu(Manager.GetAudioSettingsMenu());
		}

		public void ToggleControlsSettings()
		{
			ToggleMenu(Manager.GetPauseMenu(), false);
			ToggleMenu(Manager.GetControlsMenu());
		}

		public void LeaveGame()
		{
			Debug.Log("[Photon] Attempting to leave the server");
			// Removes this client's networked objects before leaving the room.
			PhotonNetwork.DestroyPlayerObjects(PhotonNetwork.player);
			PhotonNetwork.LeaveRoom(true);
			PhotonNetwork.LeaveRoom(false);
		}

		public void OnMaxFPSSliderValueChanged()
		{
			// The slider value is truncated to an int and stored as text under LockFrameRate.
			GetComponent<PlayerConfiguration>().SetConfig("LockFrameRate", ((int)Manager.GetMaximumFPSSlider().value).ToString());
		}

		public void UpdateHealthBar()
		{
			var vitals = GetComponent<PlayerVitals>();
			// Only exactly zero empties the bar here; other values fill by ratio, e.g. 75 of 100
			// gives 0.75, and health is then clamped to 0 through MaxHealth.
			if (vitals.currentHealth == 0) //Player is dead
			{
				Manager.GetHealthBar().fillAmount = 0;
			}
			else //Player is alive
			{
				if (vitals.currentHealth >= vitals.MaxHealth)
				{
					vitals.currentHealth = vitals.MaxHealth;
				}
				Manager.GetHealthBar().fillAmount = vitals.currentHealth / vitals.MaxHealth;
				vitals.currentHealth = Mathf.Clamp(vitals.currentHealth, 0, vitals.MaxHealth);
			}
		}


		public void UpdateHungerBar()
		{
			var vitals = GetComponent<PlayerVitals>();
			// At or below zero, hunger is pinned to 0 and health drains by 0.5 per second for as
			// long as this keeps being called.
			if (vitals.currentHunger <= 0)
			{
				vitals.currentHunger = 0;
				{
					Manager.GetHungerBar().fillAmount = 0;
					vitals.currentHealth -= 0.5f * Time.deltaTime;
				}
			}
			else
			{
				if (vitals.currentHunger >= vitals.MaxHunger)
				{
					vitals.currentHunger = vitals.MaxHunger;
				}
				Manager.GetHungerBar().fillAmount = vitals.currentHunger / vitals.MaxHunger;
			}
		}

		public void UpdateChatBox()
		{
			MessageTimer -= Time.deltaTime;
			// The panel shows while the timer is positive; once the timer runs out it is held at 0
			// and the panel is hidden.
			if (MessageTimer > 0)
			{
				Manager.ChangeState(Manager.GetChatPanelParent().gameObject, true);
			}
			if (MessageTimer <= 0)
			{
				MessageTimer = 0;
				Manager.ChangeState(Manager.GetChatPanelParent().gameObject, false);
			}
		}

		public void DisplayItemDescription(Item item, Vector2 point, int SlotID)
		{
			if (item == null) return;
			// Only one popup exists at a time, so the previous one is destroyed first.
			RemoveItemDescription();
			//Spawn Item Description
			ItemDescription = Instantiate(Manager.GetItemDescriptionBox(), point, Quaternion.identity, Manager.transform);
			for (int i = 0; i < ItemDescription.transform.childCount; i++) //Set Item Name and Item Description
			{
				// Fills only the children named exactly ItemName and Description.
				if (ItemDescription.transform.GetChild(i).name == "ItemName")
				{	
					ItemDescription.transform.GetChild(i).GetComponent<TMP_Text>().text = item.name;
				}
				if (ItemDescription.transform.GetChild(i).name == "Description")
				{
					ItemDescription.transform.GetChild(i).GetComponent<TMP_Text>().text = item.Description;
				}
			}

			// The lambdas capture item and SlotID as they were when the popup opened, so the
			// buttons act on that slot.
			ItemDescription.transform.Find("UseItem").GetComponent<Button>().onClick.AddListener(() => //Assign OnClick to Use Item button
			{
				item.Use(GetComponent<PlayerBase>().Inventory, SlotID);
				RemoveItemDescription();
			});

			ItemDescription.transform.Find("DropItem").GetComponent<Button>().onClick.AddListener(() => 
			{
				GetComponent<PlayerBase>().Inventory.DropItem(item, SlotID);
				RemoveItemDescription();
			});

			ItemDescription.transform.Find("Exit").GetComponent<Button>().onClick.AddListener(() =>
			{
				RemoveItemDescription();
			});
		}

		public void RemoveItemDescription()
		{
			if (ItemDescription != null)
			{
				Destroy(ItemDescription);
			}
		}

		public delegate void UpdateUIDelegate();
	}
}
