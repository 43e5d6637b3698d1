using UnityEngine;

public class CollideMonster : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "BBBody") 
        {
            Explosion();
        }     
    }

    void Explosion()
    {
        GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(-50000f,50000f), Random.Range(70000f,100000f), Random.Range(70000f,100000f)));
       
    }
}
