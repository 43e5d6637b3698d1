/*
 * At scene start, gives every active Rigidbody a mass-scaled constant force along y and z.
 */
using UnityEngine;
using System.Linq;

public class BBWorld_WorldRaft : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Force on Rigidbody
        System.Collections.Generic.List<Rigidbody> rigidBody = new System.Collections.Generic.List<Rigidbody>();
        rigidBody = FindObjectsOfType<Rigidbody>().ToList();
        foreach (Rigidbody rigid in rigidBody)
        {
            float forceX = (rigid.mass * 1.15f) - 25;
            float forceY = (rigid.mass * 2.8f) - 25;
            rigid.gameObject.AddComponent<ConstantForce>();
            // forceX goes to y and forceY goes to z, so mass 10 gives (0, -13.5, 3).
            rigid.gameObject.GetComponent<ConstantForce>().force = new Vector3(0, forceX, forceY);
        }
    }
}
