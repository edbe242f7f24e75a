/*
 * Tracks registered bins and times how long they all stay empty. It drives the manager's progress
 * clock and does not finish itself from onUpdate. The clock opens while every bin is empty and
 * closes with a failure sound if one fills again. Completion comes through onFinished, which this
 * class never calls itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveEmptyBins : BaseObjective {
	
	private List<Bin>				bins;
	private int						binsCount;

	public ObjectiveEmptyBins(ObjectivesManager objectivesManager) : base(objectivesManager, null) {
		
		bins = new List<Bin>();
	}

	public override void 		onActivate() {
		
		if (anyBinsStillFull()) {
		
			setObjectsLoopingAnimationRunning(true);
			objectivesManager.displayMessage(GameManager.getInstance.getTextLoader().OBJECTIVE_EMPTY_BINS);
		
		} else {

			setObjectiveFinished();
		}

	}

	public override void 		onUpdate () {

		// Runs every update, unthrottled, and also refreshes each bin's highlight as a side
		// effect.
		if (!anyBinsStillFull()) {
			
			objectivesManager.startProgressClock();

		} else {

			objectivesManager.stopProgressClock();
		}

	}

	public override void 		onVehicleActivated(BaseVehicle activatedVehicle) {}

	public void 				addBin(Bin bin) {

		bins.Add(bin);
		binsCount++;
	}

	private void 				setObjectsLoopingAnimationRunning(bool running) {

		for (int i = 0; i < binsCount; i++) {

			if (running) {
				
				bins[i].startLoopingAnimation();

			} else {

				bins[i].stopLoopingAnimation();
			}
		}
	}

	private bool				anyBinsStillFull() {

		// Every bin is visited even after a full one is found, so full bins pulse and emptied bins
		// stop.
		bool 					anyBinsStillFull = false;

		for (int i = 0; i < binsCount; i++) {

			Bin bin = bins[i];

			if (!bin.isEmpty()) {

				anyBinsStillFull = true;
				bin.startLoopingAnimation();

			} else {

				bin.stopLoopingAnimation();
			}
		}

		return anyBinsStillFull;
	}

	public override void 		onFinished() {
		
		objectivesManager.forceCloseProgressClock();
		// The clock is closed before finishing so stopProgressClock cannot later play the failure
		// sound for it.
		setObjectiveFinished();

		setObjectsLoopingAnimationRunning(false);
	}
}
