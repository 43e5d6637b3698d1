/*
 * Turns a monster part it touches into breakable glass. The conversion gives the part a glass
 * material and a FractureNix with a shattered prefab chosen from its parent's name, and leaves a
 * shrinking copy of the old look on top.
 */
using System;
using UnityEngine;

public class SceneBBGlass : MonoBehaviour
{
	public GameObject explodeFX;
	public RefAudioClip	glasstransfo;

	void	OnTriggerEnter(Collider other)
	{
		// The FractureNix check keeps a part from being converted twice; "Chapeau" parts and
		// scenes without a GameManager are skipped.
		if (other.transform.root.GetComponent<BBMonster>() != null && other.transform.GetComponent<FractureNix>() == null && other.name != "Chapeau" && GameManager.Instance != null)
		{
			// The child copies the part's mesh and old material at an identical transform;
			// BBGlassLayer shrinks it away over about 100 frames.
			GameObject go = new GameObject();
			go.transform.SetParent(other.transform);
			go.name = "Glass";
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BBGlassLayer>();
			go.GetComponent<MeshFilter>().mesh = other.GetComponent<MeshFilter>().mesh;
			go.GetComponent<MeshRenderer>().material = other.GetComponent<MeshRenderer>().material;
			
			string name = other.transform.parent.name;
			
			if (name.Contains("Triangle"))
				other.GetComponent<MeshRenderer>().material = GameManager.Instance.yellowGlassMat;
			else if (name.Contains("Baril"))
				other.GetComponent<MeshRenderer>().material = GameManager.Instance.blueGlassMat;
			else
				other.GetComponent<MeshRenderer>().material = GameManager.Instance.redGlassMat;
			
			other.gameObject.AddComponent<FractureNix>();
			// Matched by substring in this order; a name containing none of these tags gets a
			// FractureNix without a break prefab.
			if (name.Contains("Cube"))
				other.GetComponent<FractureNix>().instantiateOnBreak = GameManager.Instance.rectangleGlassObj;
			else if (name.Contains("Rectangle"))
			{
				other.GetComponent<FractureNix>().instantiateOnBreak = GameManager.Instance.rectangleGlassObj;
				other.GetComponent<FractureNix>().isRectangle = true;
			}
			else if (name.Contains("Triangle1X1X"))
				other.GetComponent<FractureNix>().instantiateOnBreak = GameManager.Instance.tri111GlassObj;
			else if (name.Contains("Triangle2X2X1"))
				other.GetComponent<FractureNix>().instantiateOnBreak = GameManager.Instance.tri221GlassObj;
			else if (name.Contains("Triangle2X2X2"))
				other.GetComponent<FractureNix>().instantiateOnBreak = GameManager.Instance.tri222GlassObj;
			else if (name.Contains("Baril"))
				other.GetComponent<FractureNix>().instantiateOnBreak = GameManager.Instance.barilGlassObj;
			other.transform.root.GetComponent<BBMonster>().SwitchSourcilFromRayCast();
		}
		// Outside the if, so every trigger contact plays the sound, spawns the effect and consumes
		// this object, even when nothing is converted.
		if ( BBPlayerPref.Instance.Sound.val )
		{
			SoundEventManager.I.PlayMulti(glasstransfo);
		}
		Instantiate(explodeFX, this.transform.position, this.transform.rotation);
		Destroy(this.gameObject);
	}
}
