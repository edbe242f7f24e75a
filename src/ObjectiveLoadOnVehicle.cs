/*
 * Times how long the registered objects stay loaded on the target vehicle, read through that
 * vehicle's load sensor. Both the cargo and the sensor's parent vehicle pulse while the objective
 * is active. Every fourth update the progress clock opens or closes. Finishing force-closes the
 * clock before stopping the highlights.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveLoadOnVehicle : BaseObjective {
		
	private VehicleLoadSensor		sensor;
	private List<BaseObject>		objects;
	private int						objectsCount;
	private int 					updates;

	private string					message;

	public ObjectiveLoadOnVehicle(ObjectivesManager objectivesManager, BaseVehicle targetVehicle) 
		: base(objectivesManager, targetVehicle) {

		objects = new List<BaseObject>();

		// The cast throws if the target is not a BaseLoadableVehicle. By then the base constructor
		// has already registered the objective on the vehicle.
		BaseLoadableVehicle vehicle = (BaseLoadableVehicle)targetVehicle;
		sensor = vehicle.getLoadSensor();

		message = vehicle.getLoadOnVehicleString();

		// "$1 " and " $2" are replaced with their adjacent spaces, so the highlighted word sits
		// directly inside the colour tags.
		message = message.Replace("$1 ", "<color=yellow>");
		message = message.Replace(" $2", "</color>");
	}

	public override void 		onActivate() {
		
		setObjectsLoopingAnimationRunning(true);
		objectivesManager.displayMessage(message);

	}

	public override void 		onUpdate () {

		updates++;

		if (updates == 4) {

			updates = 0;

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

		// The receiving vehicle is highlighted along with the cargo, so the player sees both ends.
		if (running) {

			sensor.parentVehicle.startLoopingAnimation();

		} else {

			sensor.parentVehicle.stopLoopingAnimation();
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
	}
}
