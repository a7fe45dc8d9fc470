/*
 * Keeps one integer per language code, each starting at 7, and stores it as JSON at
 * FreeContent/1.0.1.json under Application.persistentDataPath. SaveToFile creates the FreeContent
 * folder when absent and then passes that fixed path with a true flag to the base class's
 * SaveToFile. LoadFromFile reads the same path through the base CreateFromFile.
 */
using System;
using UnityEngine;

[Serializable]
public class ContainerForFreeContent : MgBaseJSONData<ContainerForFreeContent>
{
    [SerializeField]
    public int ru = 7;
    [SerializeField]
    public int en = 7;
    [SerializeField]
    public int de = 7;
    [SerializeField]
    public int fr = 7;
    [SerializeField]
    public int pt = 7;
    [SerializeField]
    public int es = 7;
    [SerializeField]
    public int tr = 7;
    [SerializeField]
    public int it = 7;
    [SerializeField]
    public int uk = 7;



    public bool SaveToFile()
    {
        string folder = Application.persistentDataPath + "/FreeContent";
        if (!System.IO.Directory.Exists(folder))
        {
            System.IO.Directory.CreateDirectory(folder);
        }

        return SaveToFile(Application.persistentDataPath + "/FreeContent/1.0.1.json", true);
    }

    public static ContainerForFreeContent LoadFromFile()
    {
        string folder = Application.persistentDataPath + "/FreeContent";
        if (!System.IO.Directory.Exists(folder))
        {
            // A missing folder returns null to the caller. A folder that lacks the JSON file is
            // left to CreateFromFile.
            return null;
        }

        return CreateFromFile(Application.persistentDataPath + "/FreeContent/1.0.1.json");
    }
}
