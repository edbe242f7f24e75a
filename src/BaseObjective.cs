using UnityEngine;

public abstract class BaseObjective {

	protected bool 				meetObjectiveConditions = false;
	protected ObjectivesManager objectivesManager;
    protected BaseVehicle       targetVehicle;
	protected GameScene 		gameScene; 

	/// <summary>
	/// Initializes a new instance of the <see cref="BaseObjective"/> class.
	/// </summary>
	/// <param name="objectivesManager">Objectives Manager reference.</param>
    /// <param name="targetVehicle">If not null, the objective is registered on this vehicle until it is complete.</param>
	public BaseObjective(ObjectivesManager objectivesManager, BaseVehicle targetVehicle) {

        this.objectivesManager = objectivesManager;
		this.gameScene = objectivesManager.gameScene;

        //if specific vehicle is passed add objective
        if (targetVehicle != null) {

            this.targetVehicle = targetVehicle;
            targetVehicle.addObjective();
        }
		
	}

	public abstract void		onActivate();
	public abstract void		onUpdate();
	public abstract void 		onFinished();
	public abstract void 		onVehicleActivated(BaseVehicle activatedVehicle);

	protected void				setObjectiveFinished() {

		meetObjectiveConditions = true;
		objectivesManager.onObjectiveComplete();

        //if specific vehicle was passed, release the lock
        if (targetVehicle != null) {

            targetVehicle.removeObjective();
        }

		GameReferencesManager.getInstance.getGameScene().deactivateDestroyButtonIfNeeded();
    }
}
