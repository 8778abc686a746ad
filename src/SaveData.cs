/*
 * Saves a DataContainer to a file as JsonUtility JSON and reads it back. Save replaces the file's
 * whole contents.
 */
using UnityEngine;
using System.IO;

public class SaveData : MonoBehaviour
{

    public static DataContainer Load(string path)
    {
        return LoadData(path);
    }

    public static void Save(string path, DataContainer container)
    {
        SaveContainer(path, container);
    }

    private static void SaveContainer(string path, DataContainer container)
    {
        string json = JsonUtility.ToJson(container);
        StreamWriter writer = File.CreateText(path);
        writer.Close();
        File.WriteAllText(path, json);
    }

    /// <summary>
    /// When the file does not exist this returns null instead of a default container, so callers
    /// must check for null.
    /// </summary>
    static DataContainer LoadData(string path)
    {
        if (File.Exists(path))
        {
            string json = File.ReadAllText(path);
            return JsonUtility.FromJson<DataContainer>(json);
        }
        return null;
    }
}
