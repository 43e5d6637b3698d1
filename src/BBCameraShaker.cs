/*
 * Maps each kind of game event to a fixed CameraShake call on the main camera. It works through a
 * lazily created plain C# singleton that needs no scene object.
 */
using UnityEngine;

public class BBCameraShaker {

    private static BBCameraShaker instance;

    public static BBCameraShaker Instance
    {

        get
        {
            if (instance == null)
            {
                instance = new BBCameraShaker();
            }
            return instance;
        }
    }

    public enum ShakeType { none, Bomb, Thunder, Meteor, Tornado, Geyser};

    /// <summary>
    /// The main camera must carry a CameraShake component for every type except none. None matches
    /// no case and leaves the camera still.
    /// </summary>
    public void Shake(ShakeType st)
    {
        Thinksquirrel.CShake.CameraShake shaker = Camera.main.GetComponent<Thinksquirrel.CShake.CameraShake>();
        Thinksquirrel.CShake.CameraShake shakerCopy = new Thinksquirrel.CShake.CameraShake();

        switch(st)
        {
            // Each case passes its own fixed preset. Only Tornado uses 25 instead of 50 in the
            // sixth argument, and its 55 in the second argument is the largest.
            case ShakeType.Bomb :
                shaker.Shake(Thinksquirrel.CShake.CameraShake.ShakeType.CameraMatrix, 5, new Vector3(2f, 2f, 2f), new Vector3(2f, 2f, 2f), 0.2f, 50, 0.2f, 1f, true);
                break;
            case ShakeType.Thunder :
                shaker.Shake(Thinksquirrel.CShake.CameraShake.ShakeType.CameraMatrix, 2, new Vector3(0.5f, 0f, 0.5f), new Vector3(0f, 1f, 0f), 0.1f, 50, 0.2f, 1f, true);
                break;
            case ShakeType.Meteor :
                shaker.Shake(Thinksquirrel.CShake.CameraShake.ShakeType.CameraMatrix, 10, new Vector3(0.1f, 1f, 0.1f), new Vector3(2f, 0.1f, 0.5f), 0.2f, 50, 0.2f, 1f, true);
                break;
            case ShakeType.Tornado :
                shaker.Shake(Thinksquirrel.CShake.CameraShake.ShakeType.CameraMatrix, 55, new Vector3(0.5f, 1f, 0.5f), new Vector3(0.5f, 1f, 0.5f), 0.5f, 25, 0.2f, 1f, true);
                break;
            case ShakeType.Geyser :
                shaker.Shake(Thinksquirrel.CShake.CameraShake.ShakeType.CameraMatrix, 1, new Vector3(0.1f, 1f, 0.1f), new Vector3(2f, 0.1f, 0.5f), 0.2f, 50, 0.2f, 1f, true);
                break;
        }
    }
}
