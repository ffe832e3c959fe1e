/*
 * Static helpers for sprite alpha, for loading prefabs from Resources, and for storing bools and
 * Vector3 values in PlayerPrefs.
 */
using System.Globalization;
using UnityEngine;

public class Utils {

    public static void setAlpha(SpriteRenderer spriteRenderer, Color tempColor, float alpha)
    {
        // The color argument is replaced by the renderer's current color, so only alpha changes on
        // the renderer.
        tempColor = spriteRenderer.color;

        tempColor.a = alpha;
        spriteRenderer.color = tempColor;
    }
	
	public static GameObject getPrefabFromResources(string subFolder, string prefabName)
	{
		// Loads from Resources/prefabs/subFolder/prefabName, and the result is null when nothing
		// loads or the asset is not a GameObject.
		return Resources.Load("prefabs/" + subFolder + "/" + prefabName) as GameObject;
	}
	
	public static GameObject getPrefabFromResources(string prefabName)
    {
		return Resources.Load("prefabs/" + prefabName) as GameObject;
    }
	
	public static void setPrefsBool(string key, bool state)
    {
        PlayerPrefs.SetInt(key, state ? 1 : 0);
    }

    public static bool getPrefsBool(string key, int defaultValue)
    {
        // Only a stored 1 reads as true, and 0 or any other number is false. Pass 1 as the default
        // to make a missing key read as true.
        int temp = PlayerPrefs.GetInt(key, defaultValue);
        if(temp == 1)
        {
            return true;
        }
        return false;
    }
	
	public static void setPrefsVector3(string key, Vector3 value)
	{
		PlayerPrefs.SetString(key, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", value.x, value.y, value.z));
	}
	
    /// <summary>
    /// The default is written in the same "x,y,z" form, so the same split and parse handle both
    /// cases. Numbers are written and read with a decimal point whatever the device's locale.
    /// </summary>
    public static Vector3 getPrefsVector3(string key, Vector3 defaultValue)
    {
        string stringValue = PlayerPrefs.GetString(key, string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", defaultValue.x, defaultValue.y, defaultValue.z));
        string[] parsedNumbers = stringValue.Split(',');
        // A string without three comma-separated parts throws IndexOutOfRangeException, and a part
        // that is not a number throws FormatException.
        return new Vector3(float.Parse(parsedNumbers[0], CultureInfo.InvariantCulture), float.Parse(parsedNumbers[1], CultureInfo.InvariantCulture), float.Parse(parsedNumbers[2], CultureInfo.InvariantCulture));
    }
}
