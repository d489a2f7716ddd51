/*
 * Loads a JSON array from a TextAsset in Resources, named by path without extension. A missing
 * asset logs an error and returns null, so callers must check the result.
 */
using System.IO;
using UnityEngine;
using SimpleJson;
public class JsonMgr : MonoBehaviour
{
    public static JsonArray DataManagerDeserializeArray(string path)
    {
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset == null)
        {
            Debug.LogError("DataError! Path: " + path);
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(textAsset.text);
    }
}
