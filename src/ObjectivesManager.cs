/*
 * Runs a level's objectives in registration order. The scene registers objectives and positioned
 * objects, then calls start. That call links same-type objects and activates the first objective.
 * onUpdate forwards to the current objective. Objectives call onObjectiveComplete, which hides the
 * drive target and advances, and after the last one the scene's level-complete handler runs. The
 * progress clock is shared: progressClockStarted keeps open and close paired, and the clock gets a
 * reference back to this manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectivesManager  {
		
    public GameScene 							gameScene;
	private GlobalGameAudioManager				audioManager;

	private ObjectivesWindow					objectivesWindow;
	private VehicleTargetSensor					targetSensor;
	private VehicleTargetPointer				targetPointer;
	private GameObject							targetSensorObject;
	private GameObject							targetPointerObject;
	private ProgressClock						progressClock;

	private List<BaseObjective>					objectives = new List<BaseObjective>();
	private BaseObjective						currentObjective;
	private int 								currentObjectiveID;
	private int									objectivesCount;

	/// <summary>
	/// Groups positioned objects by type so that any object can count a same-type object's spot as
	/// valid.
	/// </summary>
	private Dictionary<BaseObject.ObjectType, SameTypeObjectsHolder>		
												objectsMap = new Dictionary<BaseObject.ObjectType, SameTypeObjectsHolder>();

	private bool								progressClockStarted = false;

	/// <summary>
	/// Holds one list per object type and hands that same list to each member.
	/// </summary>
	private class								SameTypeObjectsHolder {

		private List<BasePositionedObject>		objects;
		private int								objectsCount;

		public SameTypeObjectsHolder() {
			objects = new List<BasePositionedObject>();
		}

		public void		addObjekt(BasePositionedObject o) {

			objects.Add(o);
			objectsCount++;
		}

		public void		setPossibleDestinations() {

			for (int i = 0; i < objectsCount; i++) {

				// Every member receives the same list instance and the final count, so this must
				// run after all objects are added.
				objects[i].setPossibleObjects(objects, objectsCount);
			}
		}

	}

	public ObjectivesManager(GameScene gameScene, ObjectivesWindow objectivesWindow, 
		VehicleTargetSensor targetSensor, VehicleTargetPointer targetPointer, ProgressClock progressClock) {

		this.gameScene = gameScene;
		this.objectivesWindow = objectivesWindow;
		this.targetSensor = targetSensor;
		this.targetPointer = targetPointer;
		this.progressClock = progressClock;

		this.audioManager = gameScene.getGlobalGameAudioManager();

		this.progressClock.passObjectivesManager(this, audioManager);

		targetSensorObject = targetSensor.getGameObject();
		targetPointerObject = targetPointer.getGameObject();

		targetSensorObject.SetActive(false);
		targetPointerObject.SetActive(false);
	}

	public void			start() {

		// Objectives registered after start are not counted.
		objectivesCount = objectives.Count;

		if (objectivesCount > 0) {

			//this has to happen before any other logic starts to avoid bugs
			foreach (SameTypeObjectsHolder h in objectsMap.Values) {

				// Linked before the first onActivate so position checks already know their valid
				// spots.
				h.setPossibleDestinations();
			}

			currentObjectiveID = 0;
			currentObjective = objectives[0];
			currentObjective.onActivate();
		}
	}

	public void			onUpdate () {

		if (currentObjective != null) {

			currentObjective.onUpdate();
		}
	}

	public void 		onObjectiveComplete() {

		targetSensorObject.SetActive(false);
		targetPointerObject.SetActive(false);

		activateNextObjective();
	}

	public void 		registerObjective(BaseObjective objective) {

		objectives.Add(objective);
	}

	private void 		activateNextObjective() {

		// With three objectives, completing ids 0 and 1 plays the success sound and advances.
		// Completing id 2 ends the level with no sound.
		if (currentObjectiveID < objectivesCount - 1) {

			audioManager.playObjectiveCompleteSound();

			currentObjectiveID++;
			currentObjective = objectives[currentObjectiveID];
			currentObjective.onActivate();

		} else {

			gameScene.handleLevelComplete();
		}
	}

	public void 		onActiveVehicleChanged(BaseVehicle vehicle) {

		if (currentObjective != null) {

			currentObjective.onVehicleActivated(vehicle);
		}
	}

	public void 		setSensorTarget(float targetX, float targetY, int vehicleID) {

		targetSensor.setTarget(targetX, targetY);
		targetPointer.setTarget(targetX);
		targetSensorObject.SetActive(true);
		targetPointerObject.SetActive(true);

		// The pointer is first hidden, then shown only if the target vehicle is the one currently
		// driven.
		targetPointer.deactivate();

		if (vehicleID == gameScene.currentVehicleID) {
			targetPointer.activate();
		}
	}

	public VehicleTargetPointer 		getPointer() {

		// Activating the object here only makes it available; the caller decides whether the
		// pointer shows.
		targetPointerObject.SetActive(true);
		return targetPointer;
	}

	public ObjectivesWindow 		getObjectivesWindow() {
		return objectivesWindow;
	}
	
	///
	//	MESSAGGING
	///
	public void 		displayMessage(string message) {
		objectivesWindow.displayMessage(message);
	}

	public void 		addPositionedObject(BasePositionedObject o) {

		//puts the object of specific type into a list of same type object
		BaseObject.ObjectType type = o.objectType;

		// The first object of each type creates its holder, and later ones append to it.
		if (objectsMap.ContainsKey(type)) {

			objectsMap[type].addObjekt(o);

		} else {

			SameTypeObjectsHolder holder = new SameTypeObjectsHolder();
			holder.addObjekt(o);

			objectsMap.Add(type, holder);
		}
	}

	public void 		startProgressClock() {

		// Repeated calls while open are ignored, so the polling objectives can call this every
		// update.
		if (!progressClockStarted) {
			
			progressClock.open();
			progressClockStarted = true;
		}
	}

	/// <summary>
	/// Closes without the failure sound and clears the flag even if the clock was never opened.
	/// </summary>
	public void 		forceCloseProgressClock() {
		
		progressClock.close();
		progressClockStarted = false;

	}

	public void 		stopProgressClock() {

		if (progressClockStarted) {
			
			progressClock.close();
			progressClockStarted = false;

			// The failure sound plays only when an open clock is interrupted.
			audioManager.playFailureSound();
		}
	}
	/// <summary>
	/// Ends the current objective through its own onFinished. For the clock-based objectives this
	/// is the completion path.
	/// </summary>
	public void  setCurrentObjectiveFinished()
	{
		if (currentObjective != null) {
			currentObjective.onFinished();
		}
	}
}
