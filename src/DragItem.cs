/*
 * Lets the user drag an object with the mouse at a fixed distance from the main camera. The click
 * stores the offset between cursor and object, so the object does not jump under the cursor.
 */
using UnityEngine;

public class DragItem : MonoBehaviour {
 
	private Vector3 screenPoint;
	private Vector3 offset;
 
	void OnMouseDown() {
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}
 
	void OnMouseDrag() {
		Vector3 cursorPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
 
		Vector3 cursorPosition= Camera.main.ScreenToWorldPoint(cursorPoint);	
		gameObject.transform.position= cursorPosition + offset;
	}
}
