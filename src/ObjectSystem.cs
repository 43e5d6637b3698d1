using UnityEngine;
using System.Collections.Generic;

//This is the data of individual objects
//You can add more variables into this if you would like to 
[System.Serializable]
public class ObjectInfo
{
	public GameObject _Object;
	public string _Name;
	public Vector3 _Position;
	public Vector3 _Scale;
	public Quaternion _Rotation;
	public Material _Material;
	public Mesh _Mesh;

}
//This is the main part of the system
//This stores, and calls objects
[System.Serializable]
public class ObjectSystem
{
	
	public List<ObjectInfo> StoredObj = new List<ObjectInfo>(); //This is the list of the ObjectInfo which holds everything
	
	private bool NewObj;
	
	public int _spot = 1;
	
	//This is what creates the GameObjects from the stores saved in List StoredObj
	GameObject CreateObj(int Slot)
	{
		GameObject NoblObj = new GameObject();
		if(!string.IsNullOrEmpty(StoredObj[Slot]._Name))
		{
			NoblObj.name = StoredObj[Slot]._Name;
		}
		
		NoblObj.transform.position = StoredObj[Slot]._Position;
		NoblObj.transform.rotation = StoredObj[Slot]._Rotation;
		NoblObj.transform.localScale = StoredObj[Slot]._Scale;
		NoblObj.AddComponent<MeshRenderer>(); 
		if(StoredObj[Slot]._Material)
		{
			NoblObj.GetComponent<Renderer>().material = StoredObj[Slot]._Material;
		}
		if(StoredObj[Slot]._Mesh)
		{
			NoblObj.AddComponent<MeshFilter>();
			NoblObj.GetComponent<MeshFilter>().mesh = StoredObj[Slot]._Mesh;
		}
		
		return NoblObj;
	}
	
	//This is how you store the gameobjects into the list ObjectInfo
	public void Store(GameObject gameObj, int spot)
	{
		NewObj = false;
		
		ObjectInfo Obj = new ObjectInfo();
		
		//This is where you save all the objects information
		Obj._Object = gameObj;
		Obj._Name = gameObj.name;
		Obj._Position = gameObj.transform.position;
		Obj._Scale = gameObj.transform.localScale;
		Obj._Rotation = gameObj.transform.rotation;
		
		if(gameObj.GetComponent<Renderer>())
		{
			Obj._Material = gameObj.GetComponent<Renderer>().material;
		}
		if(gameObj.GetComponent<MeshFilter>())
		{
			Obj._Mesh = gameObj.GetComponent<MeshFilter>().mesh;
		}
		
		// Compares against the slot of the previous store (_spot), not the requested spot; scale
		// and mesh are not compared.
		NewObj = IsNew(Obj, _spot);
		if(NewObj)
		{
			_spot = SetSpot(spot);
			// Spots are 1-based, so slot 1 is list index 0.
			StoredObj.Insert(_spot-1, Obj);
		}
	}
	
	/// <summary>
	/// Returns a 1-based spot just after the requested one, e.g. set 2 with 5 stored gives 3;
	/// otherwise Count + 1, which appends.
	/// </summary>
	public int SetSpot(int set)
	{
		if(set < StoredObj.Count)
		{
			set++;
			return (set++);
		}
		else
		{
			return (StoredObj.Count + 1);
		}
	}
	
	bool IsNew(ObjectInfo obj, int spot)
	{
		if(StoredObj.Count > 0)
		{
			// _spot starts at 1, so the first comparison is against index 0.
			ObjectInfo Tobj = StoredObj[spot-1];
			if(Tobj._Object == obj._Object)
			{
				if(Tobj._Name.Equals(obj._Name) && Tobj._Position == obj._Position && Tobj._Rotation == obj._Rotation  && Tobj._Material == obj._Material)
				{
					return (false);
				}
				else
				{
					return (true);
				}
			}
			else
			{
				return (true);
			}
		}
		else
		{
			return (true);
		}
	}
	//This is how you would call the GameObject from the List StoredObj
	public void Call(int Slot)
	{
		// Slot here is a 0-based list index, unlike the 1-based spot used by Store.
		GameObject Obj = StoredObj[Slot]._Object;
		if(!string.IsNullOrEmpty(StoredObj[Slot]._Name))
		{
			Obj.name = StoredObj[Slot]._Name;
		}
		
		// Restores the saved values onto the original object instead of creating a new one.
		Obj.transform.position = StoredObj[Slot]._Position;
		Obj.transform.rotation = StoredObj[Slot]._Rotation;
		Obj.transform.localScale = StoredObj[Slot]._Scale;
		if(StoredObj[Slot]._Material)
		{
			Obj.GetComponent<Renderer>().material = StoredObj[Slot]._Material;
		}
	}	
}
