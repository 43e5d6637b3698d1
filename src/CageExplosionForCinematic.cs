/*
 * Records an explosion request in exploseNow, with isCinematicExplosion marking the cinematic
 * variant, using the same trigger methods as CageExplosion.
 */
using UnityEngine;

public class CageExplosionForCinematic : MonoBehaviour {

	public GameObject BB;

    public GameObject sparkles;

    public PhysicMaterial bounce;
	
	public bool exploseNow = false;

    private bool isCinematicExplosion = false; 

	
	public void ExploseMeNow() {
        exploseNow = true;

    }

    public void ExploseMeNowForCinematic()
    {
        isCinematicExplosion = true;
        exploseNow = true;
    }
}
