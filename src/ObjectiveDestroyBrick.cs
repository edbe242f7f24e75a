/*
 * Completes once every registered brick is destroyed. Bricks are added through addObject before
 * activation. If none are intact at activation, the objective finishes at once. Otherwise all
 * bricks pulse and the instruction is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectiveDestroyBrick : BaseObjective {

	private List<Brick>			bricks;
	private int						bricksCount;
	private int 					updates;

	public ObjectiveDestroyBrick(ObjectivesManager objectivesManager) : base(objectivesManager, null) {

		bricks = new List<Brick>();
	}

	public override void 		onActivate() {
		
		if (anyBrickStillExists()) {

			setObjectsLoopingAnimationRunning(true);
			objectivesManager.displayMessage(GameManager.getInstance.getTextLoader().OBJECTIVE_DESTROY_BRICK);
		
		} else {

			setObjectiveFinished();
		}
	}

	public override void 		onUpdate () {
		
		updates++;

		// The check runs only on every fourth update, so completion can lag by up to three calls.
		if (updates == 4) {

			updates = 0;

			//if all bricks destroyed
			if (!anyBrickStillExists()) {
					
				setObjectiveFinished();
			}
		}

	}

	public override void 		onVehicleActivated(BaseVehicle activatedVehicle) {}

	public void 				addObject(Brick brick) {

		bricks.Add(brick);
		// The count is kept beside the list, and the loops below iterate by it.
		bricksCount++;
	}

	private void 				setObjectsLoopingAnimationRunning(bool running) {

		for (int i = 0; i < bricksCount; i++) {

			if (running) {
				
				bricks[i].startLoopingAnimation();

			} else {

				bricks[i].stopLoopingAnimation();
			}
		}
	}

	private bool				anyBrickStillExists() {
		
		for (int i = 0; i < bricksCount; i++) {

			if (!bricks[i].isDestroyed()) {
				return true;
			}
		}

		return false;
	}

	public override void 		onFinished() {}
}
