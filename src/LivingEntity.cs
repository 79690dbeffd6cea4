/*
 * Base health component. Damage lowers health and, at zero or below, marks the entity dead and
 * raises OnDeath. Healing and optional regeneration raise health, never above startingHealth.
 * Virtual Start, Update, TakeHit, TakeDamage, Die and Revive let subclasses extend the behavior.
 */
using UnityEngine;
using System;

public class LivingEntity : MonoBehaviour, IDamageable {

    
	public float startingHealth; // Assign it
    public bool invincible;

	[Range(0,100)]
	protected float health;

	public bool regenerateHealth;
	public float waitTimeToRegenerate;
	public float regenerateSpeed;
	private float lastTimeOfHit;

	public float healthPercent {
		get {
			// Fraction of full health: 25 of 100 gives 0.25.
			return health / startingHealth;
		}
	}

	[HideInInspector]
	public bool dead;
	public event System.Action OnDeath;

	// Use this for initialization
	protected virtual void Start ()
    {
		health = startingHealth;
        dead = false;
	}

	protected virtual void Update()
	{
		// Regeneration begins waitTimeToRegenerate seconds after the last hit: after a hit at 10 s
		// with a 3 s wait, health rises at regenerateSpeed per second from 13 s, clamped at full.
		if (regenerateHealth && health<startingHealth && Time.time >= lastTimeOfHit + waitTimeToRegenerate && !dead) {
			health += regenerateSpeed * Time.deltaTime;
			health = Mathf.Clamp (health, 0, startingHealth);
		}
	}

    void FixedUpdate()
    {

    }
    public virtual void TakeHit(float damage, Vector3 hitPoint, Vector3 hitDirection, string param = "")
    {
        
        TakeDamage(damage);
    }
	public virtual void TakeDamage(float damage)
	{
        if (!dead)
        {
            health -= damage;
            
            // An invincible entity still records the hit time, which restarts the regeneration
            // delay, but health is restored before the death check, so it cannot die here.
            if (invincible)
                health = startingHealth;

            lastTimeOfHit = Time.time;

            if (health <= 0)
            {
                Die();
            }
        }

	}
	protected virtual void Die()
	{
		dead = true;
        health = 0;

        if (OnDeath != null) 
        {
			OnDeath();
		}

	}

    public void Heal(int amount)
    {
        if (!dead)
        {
            health += amount;
            health = Mathf.Clamp(health, 0, startingHealth);
        }
    }

    protected virtual void Revive()
    {
        dead = false;
        health = startingHealth;
    }
    	
}
