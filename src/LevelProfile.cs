/*
 * Stores one level as a serializable profile and saves or loads it as a semicolon-separated text
 * file named after fileName. The first line holds levelName, nbTuto and nbCinematic. Each later
 * line holds one SceneObject's name, position, rotation, scale, hat type and tutorial flag. loadMe
 * falls back between the Dev and Tuto folders and creates the file when neither has it.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

[System.Serializable]
public class LevelProfile
{
    public string fileName = string.Empty;
    public string levelName = string.Empty;
    /// <summary>
    /// isLocked and nbStar are neither written by saveMe nor read by loadMe.
    /// </summary>
    public bool isLocked = true;
    public int nbStar = -1;
    public List<SceneObject> sceneObjects = new List<SceneObject>();
    public int nbTuto;
    public int nbCinematic;

    public LevelProfile()
    {
    }

    public LevelProfile(string _fileName)
    {
        fileName = _fileName;
    }

    public void saveMe(string levelPath)
    {
        if (fileName == string.Empty)
        {
            Debug.LogError("FILENAME NOT SET !!!");
            return;
        }

        StringBuilder saveString = new StringBuilder();

        saveString.Append(levelName + ";");
        saveString.Append(nbTuto + ";");
        saveString.Append(nbCinematic + "\n");

        for (int i = 0; i < sceneObjects.Count; i++)
        {
            if (i > 0)
            {
                saveString.Append("\n");
            }
            // Each object takes thirteen fields: name, 3 for position, 4 for rotation, 3 for
            // scale, hat type and tutorial flag. Numbers and booleans use the default string
            // conversion.
            saveString.Append(sceneObjects[i].name + ";" + sceneObjects[i].position.x + ";" + sceneObjects[i].position.y + ";" + sceneObjects[i].position.z + ";" +
                sceneObjects[i].rotation.x + ";" + sceneObjects[i].rotation.y + ";" + sceneObjects[i].rotation.z + ";" + sceneObjects[i].rotation.w + ";" +
                sceneObjects[i].scale.x + ";" + sceneObjects[i].scale.y + ";" + sceneObjects[i].scale.z + ";" + sceneObjects[i].HatType + ";" + sceneObjects[i].tutoTarget);
        }

        File.WriteAllText(levelPath + fileName + ".txt", saveString.ToString());
    }

    public void loadMe(string levelPath)
    {
        if (fileName == string.Empty)
        {
            Debug.LogError("FILENAME NOT SET !!!");
            return;
        }

        string path = levelPath + fileName + ".txt";
        if (!File.Exists(path))
        {
            // Swaps the Dev part of the path for Tuto, or the Tuto part for Dev, to look in the
            // sibling folder. A path that contains neither word finds nothing here.
            if (File.Exists(levelPath.Replace("Dev", "Tuto") + fileName + ".txt"))
            {
                path = levelPath.Replace("Dev", "Tuto") + fileName + ".txt";
            }
            if (File.Exists(levelPath.Replace("Tuto", "Dev") + fileName + ".txt"))
            {
                path = levelPath.Replace("Tuto", "Dev") + fileName + ".txt";
            }
            if (path == levelPath + fileName + ".txt")
            {
                // If no file was found, the current profile is written first, so a new level
                // starts from its in-memory data and the read below succeeds.
                saveMe(levelPath);
            }
        }

        sceneObjects.Clear();

        string content = File.ReadAllText(path);
        if (content == null)
            return;

        // A final newline leaves a trailing empty string after the split; empty lines are skipped
        // below.
        string[] loadString = content.Split("\n".ToCharArray());
        for (int i = 0; i < loadString.Count(); i++)
        {
            if (loadString[i] != string.Empty)
            {
                string[] sceneObjectLine = loadString[i].Split(";".ToCharArray());
                // Lines with fewer than 12 fields are read as the header: for example, Level1;2;0
                // sets levelName to Level1, nbTuto to 2 and nbCinematic to 0. Longer lines are
                // scene objects.
                if (sceneObjectLine.Length < 12)
                {
                    if (sceneObjectLine.Length >= 1)
                    {
                        levelName = sceneObjectLine[0];
                    }
                    if (sceneObjectLine.Length >= 2)
                    {
                        nbTuto = int.Parse(sceneObjectLine[1]);
                    }
                    if (sceneObjectLine.Length >= 3)
                    {
                        nbCinematic = int.Parse(sceneObjectLine[2]);
                    }
                }
                else
                {
                    bool tutoTarget = false;
                    // Only a 13-field line carries the tutorial flag; 12-field lines default to
                    // false.
                    if (sceneObjectLine.Length == 13)
                    {
                        tutoTarget = bool.Parse(sceneObjectLine[12]);
                    }

                    // A malformed number throws FormatException and stops the load, leaving only
                    // the objects read so far in sceneObjects.
                    sceneObjects.Add(new SceneObject(sceneObjectLine[0],
                                new Vector3(float.Parse(sceneObjectLine[1]), float.Parse(sceneObjectLine[2]), float.Parse(sceneObjectLine[3])),
                                new Quaternion(float.Parse(sceneObjectLine[4]), float.Parse(sceneObjectLine[5]), float.Parse(sceneObjectLine[6]), float.Parse(sceneObjectLine[7])),
                                new Vector3(float.Parse(sceneObjectLine[8]), float.Parse(sceneObjectLine[9]), float.Parse(sceneObjectLine[10])),
                                Common.ToEnum<BBMonster.enumHatType>(sceneObjectLine[11], true), tutoTarget));
                }
            }
        }
    }

    /// <summary>
    /// Rename un niveau 
    /// </summary>
    /// <param name="name"></param>
    public void renameMe(string name)
    {
        levelName = name;
    }

    public LevelProfile getClone()
    {
        LevelProfile retLvl = new LevelProfile();
        retLvl.fileName = System.Guid.NewGuid().ToString();
        // The clone gets a fresh GUID file name but shares this profile's sceneObjects list, so
        // objects added or removed through either profile show up in both. Its levelName and
        // counts stay at their defaults.
        retLvl.sceneObjects = this.sceneObjects;
        return retLvl;
    }
}
