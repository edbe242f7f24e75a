/*
 * Completes when the given cement sensor reports filled, checking every update. Registration on
 * the target vehicle is handled by the base constructor.
 */
using UnityEngine;

public class ObjectivePourCement : BaseObjective {

	private CementSensor		cementSensor;
	private string				message;

	public ObjectivePourCement(ObjectivesManager objectivesManager, BaseVehicle targetVehicle, CementSensor cementSensor) 
	: base(objectivesManager, targetVehicle) {

		this.cementSensor = cementSensor;
		message = GameManager.getInstance.getTextLoader().OBJECTIVE_POUR_CEMENT;

	}

	public override void		onActivate() {
		objectivesManager.displayMessage(message);
	}

	public override void		onUpdate() {

		// No throttling here, unlike the counter-based objectives.
		if (cementSensor.isFilled()) {

			setObjectiveFinished();
		}
	}

	public override void		onVehicleActivated(BaseVehicle activatedVehicle) {}
	public override void		onFinished() {}
}
