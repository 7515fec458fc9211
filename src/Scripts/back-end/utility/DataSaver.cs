using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Static helpers that store one object as JSON under Application.persistentDataPath.
/// </summary>
public class DataSaver : MonoBehaviour
{

    //Contains the code for saving and loading data from a JSON File.

    

    //To save data we need to know what we are saving, the name of the file to save it to and the extension

    public static void SaveData<T>(T dataToSave, string dataFileName, string extension, bool append = false)
    {
        //The path to the file, this will be Application_PersistentDataPath, and then the datafilename
        //with the extension, e.g. filename.txt

        string filePath = Path.Combine(Application.persistentDataPath, dataFileName + "." + extension);

        //This will take our data and turn it into a JSON object

        string dataAsJson = JsonUtility.ToJson(dataToSave, true);

        //If this directory (or directories ) do not Exist then Create them.

        if ( !Directory.Exists(Path.GetDirectoryName(filePath)))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
        }

        //Try to create the file based on the filepath and name, if it fails produce a warning in the debug area

        try
        {
            // Append mode adds another JSON object after the existing text rather than replacing
            // it.
            if(append)
            {
                File.AppendAllText(filePath, dataAsJson);
            }
            else
            {
                File.WriteAllText(filePath, dataAsJson);
            }
            
            Debug.Log("Saved Data to: " + filePath.Replace("/", "\\"));
        }
        catch (Exception e)
        {
            Debug.LogWarning("Failed To PlayerInfo Data to: " + filePath.Replace("/", "\\"));
            Debug.LogWarning("Error: " + e.Message);
        }


    }


    //When loading data we need to know what data we are loading and from where.
    public static T  loadData<T>(string dataFileName, string extension = "txt")
    {

        //again lets get the path of the file we will be working with
        string filePath = Path.Combine(Application.persistentDataPath, dataFileName + "." + extension);

        //Next we will do a return check, if the directory does not exist return a warning
        if ( !Directory.Exists(Path.GetDirectoryName(filePath)))
        {
            Debug.LogWarning("Directory does not exist");
            return default(T);
        }

        //if the path and directory exist but the file itself does not return a warning and the default value of type T
        if (!File.Exists(filePath))
        {
            Debug.Log("File does not exist");
            return default(T);
        }

        //Load and deserialize the data 
        return JsonUtility.FromJson<T>(File.ReadAllText(filePath));



    }


    /// <summary>
    /// Unlike SaveData and loadData, dataFileName must already include the extension. Returns true
    /// only when the file existed and was removed.
    /// </summary>
    public static bool deleteData(string dataFileName)
    {
        bool success = false;
        string filePath = Path.Combine(Application.persistentDataPath, dataFileName);

        //if the directory does not exist return a warning
        if (!Directory.Exists(Path.GetDirectoryName(filePath)))
        {
            Debug.LogWarning("Directory does not exist");
            return false;
        }

        if (!File.Exists(filePath))
        {
            Debug.Log("File does not exist");
            return false;
        }

        //Don't blow our stack, Try to delete the file
        try
        {
            File.Delete(filePath);
            Debug.Log("Data deleted from: " + filePath.Replace("/", "\\"));
            success = true;
        }
        catch (Exception e)
        {
            Debug.LogWarning("Failed To Delete Data: " + e.Message);
        }
        return success;
    }
}
