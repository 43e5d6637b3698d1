/*
 * Plain serializable record of one placed level object, the unit that LevelProfile saves and
 * loads.
 */
using UnityEngine;

[System.Serializable]
public class SceneObject
{
    public string name;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 scale;
    public BBMonster.enumHatType HatType;
    public bool tutoTarget;

    /// <summary>
    /// tutoTarget defaults to false, which matches the 12-field lines read by LevelProfile.loadMe.
    /// </summary>
    public SceneObject(string _name, Vector3 _postion, Quaternion _rotation, Vector3 _scale, BBMonster.enumHatType _hatType, bool _tutoTarget = false)
    {
        name = _name;
        position = _postion;
        rotation = _rotation;
        scale = _scale;
        HatType = _hatType;
        tutoTarget = _tutoTarget;
    }
}
