/*
 * Tracks the objectives built in the level editor and turns them into a block of XML-like text,
 * one element per objective. Each RegisteredObjective is filled by one setup method that fixes its
 * type and the fields that type needs, then passed to registerObjective. registerObjective hides
 * the previously edited objective and gives the new one the next sequential id.
 * generateObjectivesString walks the list in order and concatenates each objective's
 * generateXMLLine output. registeredObjectivesCount is kept alongside the list and is where ids
 * come from, so the two must change together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class EditorManager
{
	/// <summary>
	/// One objective; which fields matter depends on objectiveType, and each setup method leaves
	/// the fields its type does not use as they were.
	/// </summary>
	[Serializable]
	public class RegisteredObjective
	{
		/// <summary>
		/// The explicit numbers are written as the n attribute of each output element, so
		/// renumbering changes what is produced.
		/// </summary>
		public enum EditorObjectiveType{CONNECT_TRAILER=0, DESTROY_BRICKS=1, DRIVE_VEHICLE=2, LOAD_ON_VEHICLE=3, PLACE_OBJECTS=4, POUR_CEMENT=5, TARMAC_ROLLING=6, EXTINGUISH_FIRES=7, EMPTY_BINS=8, FILL_THE_HOLE=9};
		/// <summary>
		/// Position in registeredObjectives, assigned by registerObjective and lowered by
		/// downgradeObjectivesIDs.
		/// </summary>
		public int id;
		public string objectiveName;
		public EditorObjectiveType objectiveType;
		public List<EditorGameObject> objectsList;
		public EditorGameObject vehicle;
		/// <summary>
		/// Scene object whose position supplies the x and y written for DRIVE_VEHICLE; onHide
		/// deactivates it.
		/// </summary>
		public GameObject targetSensor;
		/// <summary>
		/// Written out only for POUR_CEMENT, as the y attribute.
		/// </summary>
		public float cementMaxY;
		
		public void setupConnectTrailer(string objectiveName, EditorGameObject vehicle)
		{
			this.objectiveType = EditorObjectiveType.CONNECT_TRAILER;
			this.objectiveName = objectiveName;
			this.vehicle = vehicle;
		}
		
		public void setupDestroyBricks(string objectiveName, List<EditorGameObject> bricks)
		{
			this.objectiveType = EditorObjectiveType.DESTROY_BRICKS;
			this.objectiveName = objectiveName;
			this.objectsList = bricks;
		}
		
		public void setupDriveVehicle(string objectiveName, EditorGameObject vehicle, GameObject targetSensor)
		{
			this.objectiveType = EditorObjectiveType.DRIVE_VEHICLE;
			this.objectiveName = objectiveName;
			this.vehicle = vehicle;
			this.targetSensor = targetSensor;
		}
		
		public void setupLoadOnVehicle(string objectiveName, EditorGameObject vehicle, List<EditorGameObject> objectsList)
		{
			this.objectiveType = EditorObjectiveType.LOAD_ON_VEHICLE;
			this.objectiveName = objectiveName;
			this.vehicle = vehicle;
			this.objectsList = objectsList;
		}

        public void setupPourCement(string objectiveName, EditorGameObject vehicle, float cementMaxY) {
            this.objectiveType = EditorObjectiveType.POUR_CEMENT;
            this.objectiveName = objectiveName;
            this.vehicle = vehicle;
            this.cementMaxY = cementMaxY;
        }

        public void setupTarmacRolling(string objectiveName, List<EditorGameObject> tarmacs) {
            this.objectiveType = EditorObjectiveType.TARMAC_ROLLING;
            this.objectiveName = objectiveName;
            this.objectsList = tarmacs;
        }

        public void setupPlaceObjects(string objectiveName, List<EditorGameObject> objList) {
            this.objectiveType = EditorObjectiveType.PLACE_OBJECTS;
            this.objectiveName = objectiveName;
            this.objectsList = objList;
        }

        public void setupExtinguishFires(string objectiveName, List<EditorGameObject> fires) {
            this.objectiveType = EditorObjectiveType.EXTINGUISH_FIRES;
            this.objectiveName = objectiveName;
            this.objectsList = fires;
        }

        public void setupEmptyBins(string objectiveName, List<EditorGameObject> bins) {
            this.objectiveType = EditorObjectiveType.EMPTY_BINS;
            this.objectiveName = objectiveName;
            this.objectsList = bins;
        }

        public void setupFillTheHole(string objectiveName, List<EditorGameObject> objectsList) {
            this.objectiveType = EditorObjectiveType.FILL_THE_HOLE;
            this.objectiveName = objectiveName;
            this.objectsList = objectsList;
        }
		
		
		/// <summary>
		/// Called when another objective becomes the edited one; only DRIVE_VEHICLE and
		/// PLACE_OBJECTS have scene objects to hide, and other types do nothing here.
		/// </summary>
		public void onHide()
		{
			switch(objectiveType)
			{
				case EditorObjectiveType.DRIVE_VEHICLE:
					this.targetSensor.SetActive(false);
					break;
				case EditorObjectiveType.PLACE_OBJECTS:
					setGhostsActive(false);
					break;
			}
		}
		
		public void destroyGhosts()
		{
			foreach( EditorGameObject obj in objectsList)
			{
				obj.destroyGhost();
			}
		}
		
		/// <summary>
		/// Objects without a ghost are skipped, so the list may mix ghosted and plain objects.
		/// </summary>
		public void setGhostsActive(bool active)
		{
			foreach( EditorGameObject obj in objectsList)
			{
				if( obj.ghost != null)
					obj.ghost.SetActive(active);
			}
		}
		
		/// <summary>
		/// Builds one self-closing o element ending in a newline: n is the numeric type, v the
		/// vehicle id, ids the joined object ids, x and y the sensor's world position, or y is
		/// cementMaxY for POUR_CEMENT. For example a CONNECT_TRAILER objective whose vehicle id is
		/// 2 gives &lt;o n="0" v="2"/&gt;.
		/// </summary>
		public string generateXMLLine()
		{
			string retVal = string.Empty;
			switch(objectiveType)
			{
				case EditorObjectiveType.CONNECT_TRAILER:
					return "<o n=\"" + (int)EditorObjectiveType.CONNECT_TRAILER + "\" v=\"" + vehicle.getID() + "\"/>\n"; 
				case EditorObjectiveType.DESTROY_BRICKS:
                    return "<o n=\"" + (int)EditorObjectiveType.DESTROY_BRICKS + "\" ids=\"" + getObjectsString() + "\"/>\n";
				case EditorObjectiveType.DRIVE_VEHICLE:
					return "<o n=\"" + (int)EditorObjectiveType.DRIVE_VEHICLE + "\" v=\"" + vehicle.getID() + "\" x=\"" + targetSensor.transform.position.x + "\" y=\"" + targetSensor.transform.position.y + "\"/>\n";
				case EditorObjectiveType.LOAD_ON_VEHICLE:
					return "<o n=\"" + (int)EditorObjectiveType.LOAD_ON_VEHICLE + "\" v=\"" + vehicle.getID()+ "\" ids=\"" + getObjectsString() + "\"/>\n";
				case EditorObjectiveType.PLACE_OBJECTS:
                    return "<o n=\"" + (int)EditorObjectiveType.PLACE_OBJECTS + "\" ids=\"" + getObjectsString() + "\"/>\n";
				case EditorObjectiveType.POUR_CEMENT:
					return "<o n=\"" + (int)EditorObjectiveType.POUR_CEMENT + "\" v=\"" + vehicle.getID()+ "\" y=\"" + cementMaxY + "\"/>\n";
				case EditorObjectiveType.TARMAC_ROLLING:
                    return "<o n=\"" + (int)EditorObjectiveType.TARMAC_ROLLING + "\" ids=\"" + getObjectsString() + "\"/>\n";
                case EditorObjectiveType.EXTINGUISH_FIRES:
                    return "<o n=\"" + (int)EditorObjectiveType.EXTINGUISH_FIRES + "\" ids=\"" + getObjectsString() + "\"/>\n";
                case EditorObjectiveType.EMPTY_BINS:
                    return "<o n=\"" + (int)EditorObjectiveType.EMPTY_BINS + "\" ids=\"" + getObjectsString() + "\"/>\n";
                case EditorObjectiveType.FILL_THE_HOLE:
                    return "<o n=\"" + (int)EditorObjectiveType.FILL_THE_HOLE + "\" ids=\"" + getObjectsString() + "\"/>\n";
			}
			// Reached only for a type value outside the listed cases, giving an empty line.
			return retVal;
		}

        /// <summary>
        /// Joins object ids with semicolons and no trailing separator: ids 3, 5 and 7 give "3;5;7",
        /// and an empty list gives an empty string.
        /// </summary>
        private string getObjectsString()
        {
            string retVal = string.Empty;
            int count = objectsList.Count;
            for (int c = 0; c < count; c++) {
                retVal += objectsList[c].getID();
                if (c < count - 1) retVal += ";";
            }
            return retVal;
        }
	}
	
	/// <summary>
	/// Number of registered objectives, and the id the next registered one receives.
	/// </summary>
	public int registeredObjectivesCount;
	/// <summary>
	/// The objective being edited; registerObjective hides it before replacing it.
	/// </summary>
	public RegisteredObjective currentObjectiveEdited;
	public List<RegisteredObjective> registeredObjectives = new List<RegisteredObjective>();
	
	/// <summary>
	/// Decrements the count, then lowers id by one for entries from index fromID below the new
	/// count; it removes nothing from the list itself. With five objectives and fromID 2, the count
	/// becomes 4 and the entries at indices 2 and 3 drop by one.
	/// </summary>
	public void downgradeObjectivesIDs(int fromID)
	{
		registeredObjectivesCount--;
		for(int c=fromID; c<registeredObjectivesCount; c++)
		{
			registeredObjectives[c].id -= 1;
		}
	}
	
	
	public void registerObjective(RegisteredObjective ro)
	{
		// Null on the first registration and after clear, when there is nothing to hide.
		if( this.currentObjectiveEdited != null)
		{
			this.currentObjectiveEdited.onHide();
		}
		this.currentObjectiveEdited = ro;
		this.registeredObjectives.Add(ro);
		// The id is the count before incrementing, so the first objective gets 0 and the next 1,
		// matching its list index.
		ro.id = registeredObjectivesCount;
		registeredObjectivesCount++;
		
	}

    /// <summary>
    /// Resetting the count makes the next registered objective get id 0 again.
    /// </summary>
    public void clear() {
        this.registeredObjectives.Clear();
        this.registeredObjectivesCount = 0;
        this.currentObjectiveEdited = null;
    }
	
	/// <summary>
	/// Output follows registration order; with no objectives the result is an empty string.
	/// </summary>
	public string generateObjectivesString()
	{
		string retVal = string.Empty;
		
		foreach( RegisteredObjective ro in registeredObjectives)
		{
			retVal += ro.generateXMLLine();
		}
		
		return retVal;
	}
}
