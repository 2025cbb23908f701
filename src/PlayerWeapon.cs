/*
 * Plain serializable data for a weapon's display name, per-hit damage and hit range.
 */
using UnityEngine;

[System.Serializable]
public class PlayerWeapon
{
	public string name = "Glock";
	public float damage = 10f;
	public float range = 100f;
}
