/*
 * Serializable reference to an in-app product by its position in PluginScript.Instance.listInApp;
 * each property reads the list again, so the index must stay valid for that list.
 */
using UnityEngine;

[System.Serializable]
public class InAppRef {
	public int index;

	public PluginProps.InApp prop{
		get{
			return PluginScript.Instance.listInApp[index];
		}
	}
	public string id{
		get{
			return prop.identifier;
		}
	}
	public string description{
		get{
			return this.prop.description.str;
		}
	}
	public string title{
		get{
			return this.prop.title.str;
		}
	}

	public void showBuyFeature(string developerPayload){
		PluginScript.Instance.showBuyFeature(id, title, description, developerPayload);
	}

	public bool paid{
		get{
			return prop.paid;
		}
	}
}
