/*
 * Does the part of the Unity editor and its level-editor window, which are not among the project's
 * files: as they would, it places two vehicles and a pallet, removes the first vehicle (its
 * OnDestroy renumbers the other), registers two objectives on the vehicle left and writes
 * DIR/temp.xml, which scene 4 test-plays:
 *   dotnet run --project examples/LevelEditor -- DIR
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Objective = EditorManager.RegisteredObjective;

public static class Program {

    public static void Main(string[] args) {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset(Path.GetFullPath(args[0]));
        Engine.runsAsEditor = true;
        EditorObjectsManager objectsManager = new EditorObjectsManager();
        EditorManager editorManager = new EditorManager();

        EditorGameObject forklift = place("Forklift", -3.5f, -2.4f, EditorGameObject.EditorObjectType.VEHICLE, objectsManager.addVehicle);
        EditorGameObject pickup = place("Pickup", 4, -2.4f, EditorGameObject.EditorObjectType.VEHICLE, objectsManager.addVehicle);
        EditorGameObject pallet = place("pallet", 0, -2.8f, EditorGameObject.EditorObjectType.OBJECT, objectsManager.addObject);
        UnityEngine.Object.DestroyImmediate(forklift.gameObject);

        GameObject target = new GameObject("target");
        target.transform.position = new Vector3(13, -2.4f, 0);
        Objective load = new Objective(), drive = new Objective();
        load.setupLoadOnVehicle("Load the pallet", pickup, new List<EditorGameObject> { pallet });
        editorManager.registerObjective(load);
        drive.setupDriveVehicle("Drive to the target", pickup, target);
        editorManager.registerObjective(drive);

        string level = "<level>\n<bg id=\"1\"/>\n<info x=\"16\" y=\"3.6\"/>\n";
        foreach (EditorGameObject vehicle in objectsManager.vehicles) {
            level += "<v n=\"" + vehicle.name + "\" d=\"1\"" + position(vehicle) + "/>\n";
        }
        foreach (EditorGameObject o in objectsManager.objects) {
            level += "<obj n=\"" + o.name + "\"" + position(o) + "/>\n";
        }
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Application.persistentDataPath + "/temp.xml", level + editorManager.generateObjectivesString() + "</level>\n");
    }

    // An object dropped into the editor's scene and registered in its category.
    private static EditorGameObject place(string name, float x, float y, EditorGameObject.EditorObjectType type, Action<EditorGameObject> register) {
        GameObject g = new GameObject(name);
        g.transform.position = new Vector3(x, y, 0);
        EditorGameObject placed = g.AddComponent<EditorGameObject>();
        register(placed);
        placed.setType(type);
        return placed;
    }

    private static string position(EditorGameObject placed) {
        return " x=\"" + placed.transform.position.x + "\" y=\"" + placed.transform.position.y + "\"";
    }
}
