/*
 * Explodes on any collision with a relative speed above 0.8, with no health in between. It removes
 * its body and collider, hides the sprite, shows the explosion, shakes the camera, and reports the
 * blast and a failed level to the scene.
 */
using UnityEngine;

public class Explosives : BaseObject {

	public Rigidbody2D body;
	public GameObject explosion;
	public AudioSource audioSource;

	private GameScene gameScene;

	public override void onStart()
	{
		if (! GameManager.getInstance.SETTING_SOUND_ENABLED)
		{
			audioSource.mute = true;
		}
		gameScene = GameReferencesManager.getInstance.getGameScene();
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		if (col.relativeVelocity.magnitude > 0.8f)
		{
			explode();
		}		
	} 

	private void explode()
	{
		Destroy(body);
		Destroy(mainCollider);
		spriteRenderer.enabled = false;
		explosion.SetActive(true);
		audioSource.Play();
		gameScene.getSmoothCamera2D().shake(0.3f, 0.1f);
		gameScene.checkVehiclesAfterExplosive(gameObject.GetInstanceID());
		gameScene.handleLevelFailed();
	}
}
