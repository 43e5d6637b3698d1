/*
 * At scene start, gives every active Rigidbody a constant force that grows with its mass.
 */
using UnityEngine;
using System.Linq;

public class BBWorld_TrainWorld : MonoBehaviour {
    // Use this for initialization
    void Start () {
        // Force on Rigidbody
        System.Collections.Generic.List<Rigidbody> rigidBody = new System.Collections.Generic.List<Rigidbody>();
        rigidBody = FindObjectsOfType<Rigidbody>().ToList(); // force apllied on rigidbody
        foreach (Rigidbody rigid in rigidBody)
        {
            // Mass 10 gives (-165, -10, 0). Heavier bodies are pushed harder along -x, and the y
            // force turns positive above a mass of about 16.7.
            float forceX = (-rigid.mass * 4) - 125;
            float forceY = (rigid.mass*1.5f) - 25;
            rigid.gameObject.AddComponent<ConstantForce>();
            rigid.gameObject.GetComponent<ConstantForce>().force = new Vector3(forceX, forceY, 0);
        }
    }
}
