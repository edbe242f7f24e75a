/*
 * Tears the car wreck down when its health runs out: it removes the physics parts and wheel parts,
 * hides all three sprites, shows the explosion with a sound and a camera shake, and tells the
 * scene that an explosive went off and the level failed.
 */
using UnityEngine;

public class CarWreck : DamageableObject {

	public WheelJoint2D wheel1Joint;
	public WheelJoint2D wheel2Joint;
	public Rigidbody2D wheel1Body;
	public Rigidbody2D wheel2Body;
	public SpriteRenderer wheel1Renderer;
	public SpriteRenderer wheel2Renderer;
	public CircleCollider2D wheel1Collider;
	public CircleCollider2D wheel2Collider;

	public override void explode()
	{
		Destroy(healthBar.gameObject);
		Destroy(damageAnimator);
		Destroy(wheel1Joint);
		Destroy(wheel2Joint);
		Destroy(wheel1Body);
		Destroy(wheel2Body);
		Destroy(wheel1Collider);
		Destroy(wheel2Collider);
		Destroy(body);
		Destroy(mainCollider);
		spriteRenderer.enabled = false;
		wheel1Renderer.enabled = false;
		wheel2Renderer.enabled = false;
		explosion.SetActive(true);
		audioSource.Play();
		gameScene.getSmoothCamera2D().shake(0.3f, 0.1f);
		gameScene.checkVehiclesAfterExplosive(gameObject.GetInstanceID());
		gameScene.handleLevelFailed();
		enabled = false;
	}
}
