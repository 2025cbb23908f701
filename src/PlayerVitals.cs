/*
 * Tracks a player's health and hunger, applies incoming damage reduced by armour, and runs the
 * death-and-respawn cycle. Setup records which ActiveComponents start enabled. Die disables them
 * and starts a three-second Respawn coroutine, after which ResetPlayer restores them from that
 * record, refills both stats and moves the player to a spawn point. Damage arrives through the
 * ApplyDamage RPC, which forwards to TakeDamage. Hunger drains every frame through DamageHunger,
 * which raises OnTakeHungerDamage for listeners.
 */
using System.Collections;
using UnityEngine;
public class PlayerVitals : MonoBehaviour
{
    public OnTakeHealthDamageDelegate OnTakeHealthDamage;
    public OnTakeHungerDamageDelegate OnTakeHungerDamage;
    public Behaviour[] ActiveComponents;
    public bool[] WasEnabled;
    private bool _isDead = false;
    public bool IsDead
    {
        get { return _isDead; }
        protected set { _isDead = value; }
    }

    public readonly float MaxHealth = 100.0f;
    public readonly float MaxHunger = 100.0f;

    public float currentHealth = 0;
    public float currentHunger = 0;

    PlayerArmour Armour { get { return GetComponent<PlayerArmour>(); } }
    private void Start()
	{
        Setup();
	}

	private void Update()
	{
		// Hunger falls by 0.5 per second on every instance, owned or not, and also while dead, so
		// a full 100 drains in 200 seconds.
		DamageHunger(Time.deltaTime * 0.5f);

        // K kills only the locally owned player and only while alive, so Die and its respawn
        // coroutine are not started twice from here.
        if (Input.GetKey(KeyCode.K) && !IsDead && GetComponent<Survival.Player.PlayerBase>().photonView.isMine)
		{
            Die();
		}
    }

    [PunRPC]
    public void ApplyDamage(float damage)
	{
        TakeDamage(damage);
	}

    public void TakeDamage(float damage)
    {
        if (IsDead) return;
        // Armour's TotalProtection is divided by 100 to scale the damage down, and the
        // PlayerArmour component is looked up again on every call.
        currentHealth -= damage * ((1 - (Armour.TotalProtection / 100)));
        Debug.Log((damage * ((1 - (Armour.TotalProtection / 100)))));

        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        //Disable Player
        IsDead = true;
        for (int i = 0; i < ActiveComponents.Length; i++)
        {
            ActiveComponents[i].enabled = false;
        }
        Collider _col = GetComponentInChildren<Collider>();
        if (_col != null)
            _col.enabled = false;

        StartCoroutine(Respawn());
    }

    public void ResetPlayer()
    {
        IsDead = false;
        currentHealth = MaxHealth;
        currentHunger = MaxHunger;
        for (int i = 0; i < ActiveComponents.Length; i++)
        {
            // Restores each component's state recorded in Setup; without a matching entry it falls
            // back to Unity's object-to-bool test, which is true for a live component.
            ActiveComponents[i].enabled = (WasEnabled != null && i < WasEnabled.Length) ? WasEnabled[i] : (ActiveComponents[i] == true);
        }
        Collider _col = GetComponentInChildren<Collider>();
        if (_col != null)
            _col.enabled = true;
    }

    IEnumerator Respawn()
    {
        yield return new WaitForSeconds(3f);

        ResetPlayer();
        Vector3 _spawnPoint = Survival.Management.GameManager.GetSpawnPosition();
        transform.position = _spawnPoint;
        transform.rotation = Quaternion.identity;
    }

    public void DamageHunger(float damage)
    {
        currentHunger -= damage;
        if (OnTakeHungerDamage != null)
		{
            OnTakeHungerDamage();
		}
    }

    public void Setup()
	{
        // The snapshot must be taken before ResetPlayer runs, because ResetPlayer reads it to
        // decide which components to re-enable.
        WasEnabled = new bool[ActiveComponents.Length];

        for (int i = 0; i < WasEnabled.Length; i++)
        {
            WasEnabled[i] = ActiveComponents[i].enabled;
        }

        ResetPlayer();
        GetComponent<Survival.Player.PlayerConfiguration>().SetConfigProperties();
    }

    public delegate void OnTakeHealthDamageDelegate();

    public delegate void OnTakeHungerDamageDelegate();
    
}
