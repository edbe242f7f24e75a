/*
 * Times how long the registered objects stay inside the hole sensor. The sensor is enabled only
 * between activation and onFinished. Every fourth update the manager's progress clock opens or
 * closes depending on the sensor's check. Finishing closes the clock, stops the highlights and
 * disables the sensor again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveFillTheHole : BaseObjective {
	
	private HoleFillSensor			sensor;
	private List<BaseObject>		objects;
	private int						objectsCount;
	private int 					updates;

	public ObjectiveFillTheHole(ObjectivesManager objectivesManager, HoleFillSensor holeFillSensor) : base(objectivesManager, null) {

		objects = new List<BaseObject>();
		sensor = holeFillSensor;
	}

	public override void 		onActivate() {

		setObjectsLoopingAnimationRunning(true);
		objectivesManager.displayMessage(GameManager.getInstance.getTextLoader().OBJECTIVE_FILL_THE_HOLE);
		// Enabled last, after the highlights and message are set up.
		sensor.setEnabled(true);
	}

	public override void 		onUpdate () {

		updates++;

		if (updates == 4) {

			updates = 0;

			// The sensor receives the list and the count of the objects it must hold.
			if (sensor.objectsLoaded(objects, objectsCount)) {

				objectivesManager.startProgressClock();

			} else {

				objectivesManager.stopProgressClock();
			}
		}
	}

	public override void 		onVehicleActivated(BaseVehicle activatedVehicle) {}

	private void 				setObjectsLoopingAnimationRunning(bool running) {

		for (int i = 0; i < objectsCount; i++) {

			if (running) {

				objects[i].startLoopingAnimation();

			} else {

				objects[i].stopLoopingAnimation();
			}
		}
	}

	public void 				addObject(BaseObject o) {
		
		objects.Add(o);
		objectsCount++;
	}

	public override void 		onFinished() {
		
		objectivesManager.forceCloseProgressClock();

		setObjectsLoopingAnimationRunning(false);
		setObjectiveFinished();

		// Disabled after setObjectiveFinished, which may already have activated the next
		// objective.
		sensor.setEnabled(false);
	}
}
