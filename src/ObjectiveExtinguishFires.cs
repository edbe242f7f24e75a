/*
 * Completes once every registered fire sensor reports being extinguished. Fires are added with
 * addFire before activation. If none are burning at activation, it finishes at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveExtinguishFires : BaseObjective {
	
	private List<FireSensor>		fires;
	private int						firesCount;
	private int 					updates;

	public ObjectiveExtinguishFires(ObjectivesManager objectivesManager) : base(objectivesManager, null) {

		fires = new List<FireSensor>();
	}

	public override void 		onActivate() {
		
		if (anyFiresStillExists()) {
			
			objectivesManager.displayMessage(GameManager.getInstance.getTextLoader().OBJECTIVE_EXTINGUISH_FIRES);
		
		} else {

			setObjectiveFinished();
		}

	}

	public override void 		onUpdate () {
		
		updates++;

		// Throttled to every fourth update, as in the other polling objectives.
		if (updates == 4) {
			
			updates = 0;

			//if all fires extinguished
			if (!anyFiresStillExists()) {
				
				setObjectiveFinished();
			}

		}

	}

	public override void 		onVehicleActivated(BaseVehicle activatedVehicle) {}

	public void 				addFire(FireSensor fire) {

		fires.Add(fire);
		firesCount++;
	}

	private bool				anyFiresStillExists() {

		// An empty list counts as no fires, so activating with no fires added finishes
		// immediately.
		for (int i = 0; i < firesCount; i++) {

			if (!fires[i].isExtinguished()) {
				
				return true;
			}
		}

		return false;
	}

	public override void 		onFinished() {}
}
