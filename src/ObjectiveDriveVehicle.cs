/*
 * Completes when the vehicle's main transform comes to rest near a target point. On activation the
 * manager places the target sensor and pointer. The pointer is shown only while this vehicle is
 * the active one. Completion needs the vehicle within the horizontal tolerance, within 1 unit
 * vertically and at a speed of at most 20.
 */
using UnityEngine;

public class ObjectiveDriveVehicle : BaseObjective {

	private Transform		targetTransform;
	private float			targetX;
	private float			targetY;
	private int				vehicleID;
	private float			tolerationDistance = 0.4f;

	private string			message;

	public ObjectiveDriveVehicle(ObjectivesManager objectivesManager, BaseVehicle targetVehicle, float targetX, float targetY) : base(objectivesManager, targetVehicle) {

		this.targetX = targetX;
		this.targetY = targetY;
		this.targetTransform = targetVehicle.getMainTransform();
		this.vehicleID = targetVehicle.getVehicleID();

		message = targetVehicle.getDriveVehicleString();

		// The marker replacements also swallow the adjacent spaces, so "Drive $1 truck $2 here"
		// becomes "Drive <color=yellow>truck</color> here".
		message = message.Replace("$1 ", "<color=yellow>");
		message = message.Replace(" $2", "</color>");

		if (targetVehicle.getVehicleType() == VehicleType.HELICOPTER) {

			// Helicopters get a wider horizontal window, 0.7 instead of 0.4.
			tolerationDistance = 0.7f;
		}
	}

	public override void	onActivate() {

		objectivesManager.setSensorTarget(targetX, targetY, vehicleID);
		objectivesManager.displayMessage(message);
	}

	public override void	onUpdate() {

		if (Mathf.Abs(targetTransform.position.x - targetX) <= tolerationDistance) {

			// The vertical tolerance is a fixed 1 unit for every vehicle type.
			if (Mathf.Abs(targetTransform.position.y - targetY) <= 1f) {

				if (isVehicleDrivingSlow()) {

					setObjectiveFinished();
				}
			}
		}
	}

	public override void	onVehicleActivated(BaseVehicle activatedVehicle) {

		if (vehicleID == activatedVehicle.getVehicleID()) {

			// Switching away from the target vehicle hides the pointer, and switching back shows
			// it again.
			objectivesManager.getPointer().activate();

		} else {

			objectivesManager.getPointer().deactivate();
		}
	}

	private bool			isVehicleDrivingSlow() {

		// Abs lets reversing count the same as driving forward.
		if (Mathf.Abs(targetVehicle.getCurrentSpeed()) <= 20f) {
			return true;
		}

		return false;
	}

	public override void 	onFinished() {}
}
