/*
 * Moves the cage along its local -z on each call and removes it once BB drops below y -20.
 */
using UnityEngine;

public class BouncingBBCage : MonoBehaviour {

    public bool moveForward;
    public GameObject BB;

    public void BBByeBye()
    {
        if (moveForward)
        {
            this.transform.Translate(0, 0, -4f * Time.deltaTime);
            if (BB.transform.position.y < -20)
            {
                Destroy(this.gameObject);
            }
        }
    }	
}
