/*
 * Completes once every registered tarmac rock reports destroyed, checked every fourth update. The
 * rocks pulse from activation until completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveTarmacRolling : BaseObjective {

	private List<TarmacRock>			objects;
	private int							objectsCount;
	private int 						updates;

	public ObjectiveTarmacRolling(ObjectivesManager objectivesManager, BaseVehicle targetVehicle) 
		: base(objectivesManager, targetVehicle) {

		objects = new List<TarmacRock>();
	}

	public override void 		onActivate() {

		setObjectsLoopingAnimationRunning(true);
		objectivesManager.displayMessage(GameManager.getInstance.getTextLoader().OBJECTIVE_TARMAC_ROLLING);
	}

	public override void 		onUpdate () {

		updates++;

		if (updates == 4) {

			updates = 0;

			if (allTarmacRolled()) {

				// Highlights stop before setObjectiveFinished, which may immediately activate the
				// next objective.
				setObjectsLoopingAnimationRunning(false);
				setObjectiveFinished();
			}
		}
	}

	public override void 		onVehicleActivated(BaseVehicle activatedVehicle) {}

	private bool 				allTarmacRolled() {

		for (int i = 0; i < objectsCount; i++) {

			if (!objects[i].isDestroyed()) {
				
				return false;
			}
		}

		return true;
	}

	private void 				setObjectsLoopingAnimationRunning(bool running) {

		for (int i = 0; i < objectsCount; i++) {

			if (running) {

				objects[i].startLoopingAnimation();

			} else {

				objects[i].stopLoopingAnimation();
			}
		}
	}

	public void 				addObject(TarmacRock o) {
		
		objects.Add(o);
		objectsCount++;
	}

	public override void 		onFinished() {}
}
