/*
 * Static helpers for setting sprite alpha, loading prefabs from Resources, and storing bools and
 * Vector3 values in PlayerPrefs.
 */
using System;
using System.Globalization;
using UnityEngine;

public class Utils {
	public Utils () {
	}


	public static void setAlpha(SpriteRenderer spriteRenderer, Color tempColor, float alpha) {
		// The colour passed in is overwritten by the renderer's colour, so only alpha changes.
		tempColor = spriteRenderer.color;
		tempColor.a = alpha;
		spriteRenderer.color = tempColor;
	}

	public static GameObject getPrefabFromResources(string subFolder, string prefabName) {
        // Resources.Load returns null when nothing is found, and the as-cast also gives null for
        // an asset that is not a GameObject.
        return Resources.Load("prefabs/" + subFolder + "/" + prefabName) as GameObject;
	}

    public static GameObject getPrefabFromResources(string prefabName)
    {
        return Resources.Load("prefabs/" + prefabName) as GameObject;
    }

    public static void setPrefsBool(string key,bool state) {
        PlayerPrefs.SetInt(key, state ? 1 : 0); //true, false
	}

    public static bool getPrefsBool(string key, int defaultValue) {
		int value = PlayerPrefs.GetInt (key, defaultValue);

		// Only a stored 1 reads as true; 0, any other number, or a missing key with a default
		// other than 1 reads false.
		if (value == 1) {
			return true;
		}

		return false;
	}

    public static void setPrefsVector3(string key, Vector3 value)
    {
        // Stored as x,y,z text in invariant culture, so the decimal mark is always a dot and never
        // clashes with the comma separator: (1.5, 0, -2) becomes 1.5,0,-2.
        PlayerPrefs.SetString(key, value.x.ToString(CultureInfo.InvariantCulture) + "," + value.y.ToString(CultureInfo.InvariantCulture) + "," + value.z.ToString(CultureInfo.InvariantCulture));
    } 

    public static Vector3 getPrefsVector3(string key, Vector3 defaultValue)
    {
        // The default is formatted the same way, so saved and default values go through the same
        // parse.
        string defaultString = defaultValue.x.ToString(CultureInfo.InvariantCulture) + "," + defaultValue.y.ToString(CultureInfo.InvariantCulture) + "," + defaultValue.z.ToString(CultureInfo.InvariantCulture);
        string savedValue = PlayerPrefs.GetString(key, defaultString);

        string[] split = savedValue.Split(',');
        return new Vector3(float.Parse(split[0], CultureInfo.InvariantCulture), float.Parse(split[1], CultureInfo.InvariantCulture), float.Parse(split[2], CultureInfo.InvariantCulture));
    }

 
}
