using Facebook.MiniJSON;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Lives on the Globals object. Holds the texts of one language, read from a flat JSON file of key → text in
/// StreamingAssets.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public Dictionary<string, string> localizedText = new Dictionary<string, string>();

    public void LoadLocalizedText(string fileName)
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);
        Dictionary<string, object> loadedData = (Dictionary<string, object>)Json.Deserialize(File.ReadAllText(filePath));

        localizedText = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> item in loadedData)
        {
            localizedText.Add(item.Key, (string)item.Value);
        }

        Debug.Log("Data loaded, dictionary contains: " + localizedText.Count + " entries");
    }
}
