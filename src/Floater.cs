using UnityEngine;

public class Floater : MonoBehaviour
{
    // how high the water surface is along the y axis
    public float waterLevel = 0.0f;   
    // how high the object can float above the water
    public float floatHeight; 
    // force offset for better float control
    public Vector3 buoyancyCentreOffset = new Vector3(0.0f, 0.0f, 0.0f);
    // controls how much bounce there is
    public float bounceDamp;

    void FixedUpdate()
    {
        Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
        float forceFactor = 1f - ((actionPoint.y - waterLevel) / floatHeight);

        if (forceFactor > 0f)
        {
            Vector3 uplift = -Physics.gravity * (forceFactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
            GetComponent<Rigidbody>().AddForceAtPosition(uplift, actionPoint);
        }
    }
}
