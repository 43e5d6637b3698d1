/*
 * Bomb that explodes on a hard hit, on touching a listed item, or, as a fire bomb, on any touch.
 * Update tracks the frame-to-frame change in squared speed and counts down immunityTime, and
 * OnCollisionEnter reads both. explode runs once, guarded by explosed. An outer sphere pushes,
 * freezes or sets off other bombs, and an inner sphere breaks FractureNix objects. The object is
 * then disabled and destroyed two seconds later.
 */
using UnityEngine;

public class BBBomb : MonoBehaviour
{
    public GameObject explosion;
	public GameObject iceExplosion;
	public RefAudioClip explosionSound;
    public float radius = 1.5F;
    public float power = 5;
	public bool explosed = false;
	public bool isIceBomb = false;
	public bool imBBFire = false;

    private float oldVelocity;
    private float acceleration;
    private float crashThreshold = 3f;
    public float immunityTime = 1f;

    void Start()
    {
        oldVelocity = GetComponent<Rigidbody>().velocity.sqrMagnitude;
        crashThreshold *= crashThreshold;
    }

    void Update()
    {
        this.immunityTime -= Time.deltaTime;
        if (this.explosed)
            return;

        // Squared speed lost since the last frame, positive when slowing: going from 8 to 2
        // units/s gives 64 - 4 = 60, beyond the ±35 limit checked on collision.
        acceleration = oldVelocity - this.GetComponent<Rigidbody>().velocity.sqrMagnitude;
        oldVelocity = this.GetComponent<Rigidbody>().velocity.sqrMagnitude;

		if (transform.FindChild ("BBEyeLeft") != null) {
			transform.FindChild ("BBEyeRight").Rotate (0f, 3f, -3f);
			transform.FindChild ("BBEyeLeft").Rotate (0f, -3f, 3f);
		}
    }

    void OnCollisionEnter(Collision collision)
    {
		// Fire bombs try to explode before the immunity checks, but explode itself still refuses
		// during its own window.
		if (this.imBBFire) {
			this.explode();
		}

        if (this.immunityTime > 0f)
            return;
        if (this.explosed)
            return;

        if (this.acceleration < -35 || this.acceleration > 35)
        {
            this.explode();
        }

        if (!GlobalVariable.Instance.BBBombExplosionItemList.Contains(collision.transform.name) && !GlobalVariable.Instance.BBBombExplosionItemList.Contains(collision.transform.tag))
            return;
        this.explode();
    }

    public void explode()
    {
		if (this.explosed)
			return;
        // With the default immunityTime of 1, this blocks every explode call, chained ones
        // included, for the first 0.2 s, while other collisions wait the full second.
        if (this.immunityTime - 0.8f > 0f)
            return;
        this.explosed = true;

		if (this.isIceBomb) {
			Instantiate (this.iceExplosion, transform.position, transform.rotation);
		} else {
			
			BBCameraShaker.Instance.Shake (BBCameraShaker.ShakeType.Bomb);
			Instantiate (this.explosion, transform.position, transform.rotation);
		}

		if (BBPlayerPref.Instance.Sound.val) { 
			SoundEventManager.I.PlayMulti(this.explosionSound, 0f);
		}

        Vector3 center = transform.position;

		// + important: for optimisation, need Ignore Raycast layer..
		int playerLayer = 10;
		int bbLayer = 11;
		int dynamicLayer = 13;
		// Bit 0 is the Default layer, so the mask is 1 + 1024 + 2048 + 8192 = 11265.
		int layerMask = 1 | (1 << playerLayer) | (1 << bbLayer) | (1 << dynamicLayer);
		Collider[] colliders = Physics.OverlapSphere(center, this.radius, layerMask);
        foreach (Collider collider in colliders)
        {
            if (!collider || collider.gameObject == this.gameObject)
                continue;

			// Default-layer objects are hit only if named BBBody, unless this is an ice bomb;
			// player-layer objects only if named CageWood or CageMetal.
			if ((collider.gameObject.layer == 0) && (!this.isIceBomb) && (!collider.name.Contains("BBBody")))
				continue;
			if (collider.gameObject.layer == playerLayer && !collider.name.Contains("CageWood") && !collider.name.Contains("CageMetal"))
				continue;
			if (collider.name.Contains("BBPoids"))
				continue;

			if (this.isIceBomb) { SceneBBIce.FreezeMe(collider); }
            // Other bombs are set off instead of pushed; an ice bomb has already frozen them on
            // the line above.
            if (collider.GetComponent<BBBomb>() != null && !collider.GetComponent<BBBomb>().explosed)
            {
                collider.GetComponent<BBBomb>().explode();
                continue;
            }

			if (!GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.name) && !GlobalVariable.Instance.BBBombExplosionItemList.Contains(collider.tag))
				continue;
			if (collider.GetComponent<Rigidbody>() == null)
				continue;

			// Ice bombs push at a twentieth of the power: 5 / 20 = 0.25 at the default.
			if (this.isIceBomb) { collider.GetComponent<Rigidbody>().AddExplosionForce (this.power/20, center, this.radius, 3.0F); }
			else { collider.GetComponent<Rigidbody>().AddExplosionForce(this.power, center, this.radius, 3.0F); }
			
			if (collider.transform.root.GetComponent<BBMonster>() != null)
			collider.transform.root.GetComponent<BBMonster>().SwitchSourcilFromRayCast(); 
        }

		// The inner sphere, radius / 2.5 or 0.6 at the default, breaks FractureNix objects; here
		// only CageWood passes on the player layer, and ice bombs skip every collider.
		colliders = Physics.OverlapSphere(center, this.radius/2.5F, layerMask);
		foreach (Collider collider in colliders)
		{
			if (!collider || collider.gameObject == this.gameObject)
				continue;

			if ((collider.gameObject.layer == 0) && !collider.name.Contains("BBBody"))
				continue;
			if (collider.gameObject.layer == playerLayer && !collider.name.Contains("CageWood"))
				continue;
			if (collider.name.Contains("BBPoids"))
				continue;

			if (this.isIceBomb) { continue; }
		
			if (collider.gameObject.GetComponent<FractureNix>() != null)
			collider.gameObject.GetComponent<FractureNix>().breakMe();

			if (collider.gameObject.GetComponent<BBBomb>() != null && !collider.gameObject.GetComponent<BBBomb>().explosed)
			{
				collider.gameObject.GetComponent<BBBomb>().explode();
				continue;
			}
		}



		transform.gameObject.SetActive (false);
		BBAchievments.Instance.explosion.val++;
		Destroy(this.gameObject, 2F);
    }
}
