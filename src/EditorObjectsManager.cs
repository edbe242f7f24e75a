/*
 * Keeps four separate registries of editor objects: vehicles, general objects, bricks and fires.
 * Each add call hands the object its category's running count as id, together with this manager,
 * then appends it, so ids equal list positions. Each remove call takes the object out, decrements
 * the count and lowers the id of every later entry by one, keeping ids and positions aligned;
 * clear empties all lists and counters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class EditorObjectsManager {
#region VARS

    /// <summary>
    /// Each counter tracks its list's length and is the id the next added object of that category
    /// receives.
    /// </summary>
    private int vehiclesCount;
    private int objectsCount;
	private int bricksCount;
    private int firesCount;

    public List<EditorGameObject> vehicles = new List<EditorGameObject>();
    public List<EditorGameObject> objects = new List<EditorGameObject>();
	public List<EditorGameObject> bricks = new List<EditorGameObject>();
    public List<EditorGameObject> fires = new List<EditorGameObject>();

#endregion

#region ADD_AND_REMOVE

    public void addVehicle(EditorGameObject vehicle) {
        // initialize receives the id before the count grows, so the first vehicle gets 0.
        vehicle.initialize(vehiclesCount, this);
        vehicles.Add(vehicle);
        vehiclesCount++;
		
    }
		
    public void removeVehicle(EditorGameObject vehicle) {
        // Removing before the shift makes index removeID hold the object that followed; with ids 0
        // to 3 and id 1 removed, the entries at indices 1 and 2 go from ids 2 and 3 to 1 and 2.
        vehicles.Remove(vehicle);
        vehiclesCount--;

        int removeID = vehicle.getID();
        if (removeID < vehiclesCount) {
            for (int c = removeID; c < vehiclesCount; c++) {
                vehicles[c].reduceID();
            }
        }
    }

    public void addObject(EditorGameObject obj) {
        obj.initialize(objectsCount, this);
        objects.Add(obj);
        objectsCount++;
    }

    public void removeObject(EditorGameObject obj) {
        objects.Remove(obj);
        objectsCount--;

        int removeID = obj.getID();
        if (removeID < objectsCount) {
            for (int c = removeID; c < objectsCount; c++) {
                objects[c].reduceID();
            }
        }

    }
	
	public void addBrick(EditorGameObject brick){
		brick.initialize(bricksCount, this);
		this.bricks.Add(brick);
		this.bricksCount++;
	}
	
	public void removeBrick(EditorGameObject brick){
		this.bricks.Remove(brick);
		this.bricksCount--;
		
		int removeID = brick.getID();
        if (removeID < this.bricksCount) {
            for (int c = removeID; c < this.bricksCount; c++) {
                this.bricks[c].reduceID();
            }
        }
	}

    public void addFire(EditorGameObject fire) {
        fire.initialize(firesCount, this);
        this.fires.Add(fire);
        this.firesCount++;
    }

    public void removeFire(EditorGameObject fire) {
        this.fires.Remove(fire);
        this.firesCount--;

        int removeID = fire.getID();
        if (removeID < this.firesCount) {
            for (int c = removeID; c < this.firesCount; c++) {
                this.fires[c].reduceID();
            }
        }
    }

#endregion

    public void clear() {
        this.vehicles.Clear();
        this.objects.Clear();
        this.bricks.Clear();
        this.fires.Clear();

        this.vehiclesCount = 0;
        this.objectsCount = 0;
        this.bricksCount = 0;
        this.firesCount = 0;
    }

}
