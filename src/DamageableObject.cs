/*
 * Base class for objects that lose health from fire and hard impacts, and that call the subclass's
 * explode once health reaches zero or below. Standing in a fire trigger sets a flag that costs one
 * point per unpaused update. A collision costs 80 for each started unit of speed above 0.8. Each
 * loss is also passed on to the health bar.
 */
using UnityEngine;

public abstract class DamageableObject : BaseObject {

	public int health = 200;
	public Rigidbody2D body;
	public GameObject explosion;
	public AudioSource audioSource;
	public Animator damageAnimator;
	public HealthBar healthBar;

	protected GameScene gameScene;
	protected bool onFire;
	protected float reductionPercentage;

	public override void onStart()
	{
		if (! GameManager.getInstance.SETTING_SOUND_ENABLED)
		{
			audioSource.mute = true;
		}
		gameScene = GameReferencesManager.getInstance.getGameScene();
		// Uses the health value at start, so setMaxHealth must be called before this to change the
		// scale. With 200 health each point passes 0.0025, so 200 damage passes 0.5 in total.
		reductionPercentage = 0.005f / (health / 100f);
	}

	public override void onUpdate()
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		if (onFire)
		{
			damageAnimator.enabled = true;
			applyDamage(1);
		}
	}

	private void OnTriggerStay2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "fire")
		{
			onFire = true;
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "fire")
		{
			onFire = false;
			damageAnimator.enabled = false;
			spriteRenderer.color = Color.white;
		}
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		float collisionForce = col.relativeVelocity.magnitude;
		if (collisionForce > 0.8f)
		{
			// A hit at speed 1.5 costs ceil(0.7) × 80 = 80. A hit at 2.9 costs ceil(2.1) × 80 =
			// 240.
			applyDamage(Mathf.CeilToInt(collisionForce - 0.8f) * 80);
		}
	}

	private void applyDamage(int damage)
	{
		health -= damage;
		healthBar.reduceHealthPercentage(reductionPercentage * damage);
		if (health <= 0)
		{
			explode();
		}
	}

	public void setMaxHealth(int maxHealth)
	{
		health = maxHealth;
	}

	public abstract void explode();
}
