/*
 * The constructor loads texts/<language> from Resources and reads it line by line. Each line is
 * trimmed and split at its first '='. The value is then stored by reflection in the public field
 * named by the key.
 */
using UnityEngine;

/// <summary>
/// The strings of one language, read from the KEY=value lines of Resources/texts/&lt;code&gt;.txt.
/// </summary>
public class TextLoader
{
    public string SELECT_LANGUAGE;
    public string INFO_VERSION;
    public string INFO_PRODUCTION;
    public string INFO_DESIGN;
    public string WORLD_MOUNTAINS;
    public string WORLD_DOCKS;
    public string WORLD_CITY;
    public string WORLD_SNOWLAND;
    public string WORLD_FOREST;
    public string WORLD_HARDCORE;
    public string WORLD_BONUS;
    public string WORLD_PREMIUM;
    public string INFO_BONUS;
    public string EXIT_QUESTION;

    public TextLoader(string language)
    {
        TextAsset texts = Resources.Load<TextAsset>("texts/" + language);
        foreach (string line in texts.text.Split('\n'))
        {
            // The limit of 2 keeps any later '=' inside the value. Trim drops a trailing \r, and
            // lines with no '=' are skipped.
            string[] pair = line.Trim().Split(new[] { '=' }, 2);
            if (pair.Length == 2)
            {
                // A key that names no field makes GetField return null, and SetValue then throws.
                typeof(TextLoader).GetField(pair[0]).SetValue(this, pair[1]);
            }
        }
    }
}
