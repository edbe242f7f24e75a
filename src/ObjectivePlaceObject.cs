/*
 * Requires every registered object to sit on a valid spot for its type while not being held by the
 * hook. Activation turns on each object's ghost and position check. Each update opens or closes
 * the progress clock. Finishing closes the clock and turns the position checks off.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectivePlaceObject : BaseObjective{
	
	private List<BasePositionedObject>	objects;
	private int							objectsCount;

	public ObjectivePlaceObject(ObjectivesManager objectivesManager) : base(objectivesManager, null) {

		objects = new List<BasePositionedObject>();
	}

	public override void 		onActivate() {

		objectivesManager.displayMessage(GameManager.getInstance.getTextLoader().OBJECTIVE_PLACE_OBJECT);
		activatePositionChecks(true);
	}

	public override void 		onUpdate() {

		if (meetConditions()) {

			objectivesManager.startProgressClock();

		} else {

			objectivesManager.stopProgressClock();
		}

	}

	public override void 		onVehicleActivated(BaseVehicle activatedVehicle) {}

	private bool 				meetConditions() {

		// With no objects registered, the loop is skipped and the conditions count as met.
		for (int i = 0; i < objectsCount; i++) {

			BasePositionedObject o = objects[i];

			//check if object has desired position
			if (!o.meetObjective) {
				return false;
			}

			//check if object is hooked
			if (gameScene.hookedObjects.Contains(o.instanceID)) {
				
				// An object still hanging from the hook fails even if its position matches.
				return false;
			}
		}

		return true;
	}

	private void 				activatePositionChecks(bool activate) {

		for (int i = 0; i < objectsCount; i++) {

			objects[i].activatePositionCheck(activate);
		}
	}

	public void 				addObject(BaseObject o) {

		// Stores the object's positionedObject, which must already have been set through
		// setPositionedObjectRef.
		objects.Add(o.positionedObject);
		objectsCount++;
	}

	public override void 		onFinished() {

		objectivesManager.forceCloseProgressClock();
		setObjectiveFinished();
		// Checks are turned off after setObjectiveFinished, so ghosts stay visible until the next
		// objective has been activated.
		activatePositionChecks(false);
	}
}
