using UnityEngine;

public class CanBuy : MonoBehaviour 
{
	public RefAudioClip buy, block;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

}
