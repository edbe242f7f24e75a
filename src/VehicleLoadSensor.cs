/*
 * Reports whether every one of the first objectsCount objects touches this object's box collider
 * and none is held by a hook. With a count of zero it returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleLoadSensor : MonoBehaviour {

	public BaseLoadableVehicle parentVehicle;

	private BoxCollider2D boxCollider;
	private GameScene gameScene;

	private void Awake()
	{
		boxCollider = gameObject.GetComponent<BoxCollider2D>();
	}

	private void Start() {
		gameScene = GameReferencesManager.getInstance.getGameScene();
	}
	
	public bool objectsLoaded(List<BaseObject> objects, int objectsCount)
	{
		for (int i = 0; i < objectsCount; i++)
		{
			var baseObject = objects[i];
			if (! boxCollider.IsTouching(baseObject.mainCollider))
			{
				return false;
			}
			if (gameScene.hookedObjects.Contains(baseObject.instanceID))
			{
				return false;
			}
		}

		return true;
	}
}
