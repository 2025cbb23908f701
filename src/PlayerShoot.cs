/*
 * Fires a hitscan shot from the main camera when the local owner left-clicks; if the ray hits a
 * "Player"-tagged object, that player's owning client is asked to run ApplyDamage with the
 * weapon's damage.
 */
using Photon;
using UnityEngine;

public class PlayerShoot : Photon.MonoBehaviour
{
	private static readonly string PlayerTag = "Player";

	public PlayerWeapon playerWeapon;

	[SerializeField] LayerMask mask;

	private void Update()
	{
		if (!photonView.isMine) return;
		if (Input.GetButtonDown("LeftClick"))
		{
			Shoot();
		}
	}

	private void Shoot()
	{
		RaycastHit _hit;
		if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out _hit, playerWeapon.range, mask))
		{
			if (_hit.transform.tag == PlayerTag)
			{
				var _player = _hit.transform.GetComponent<Survival.Player.PlayerBase>();
				// The RPC targets only the owner of the hit player's view, so only that client
				// applies the damage.
				_player.View.RPC("ApplyDamage", _player.View.owner, new object[] { playerWeapon.damage });
			}
		}
	}
}
