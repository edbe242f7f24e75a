/*
 * Explodes the barrel when its health is gone: it removes the health bar, animator, body and
 * collider, hides the sprite, and plays the explosion, camera shake and level-failed sequence.
 */
using UnityEngine;

public class OilBarrel : DamageableObject {
    
    public override void explode()
	{
		Destroy(healthBar.gameObject);
		Destroy(damageAnimator);
		Destroy(body);
		Destroy(mainCollider);
		spriteRenderer.enabled = false;
		explosion.SetActive(true);
		audioSource.Play();
		gameScene.getSmoothCamera2D().shake(0.3f, 0.1f);
		gameScene.checkVehiclesAfterExplosive(gameObject.GetInstanceID());
		gameScene.handleLevelFailed();
		enabled = false;
	}
}
