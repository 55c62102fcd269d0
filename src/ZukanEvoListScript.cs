/*
 * Lets this list be dragged up and down with the pointer, keeping its local y between -97 and 299.
 */
using UnityEngine;

public class ZukanEvoListScript : MonoBehaviour {
	Vector3 screenPoint;
	Vector3 offset;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Clamping to 299 and -97 lands inside OnMouseDrag's 300 and -98 bounds, so a drag can
		// move the list again.
		if(transform.localPosition.y >= 300){
		transform.localPosition = new Vector3( transform.localPosition.x, 299, transform.localPosition.z);
		}
		
		if(transform.localPosition.y <= -98){
		transform.localPosition = new Vector3( transform.localPosition.x, -97, transform.localPosition.z);
		}
	}
	
	void OnMouseDown(){
		screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		// Screen x is fixed at 64, so dragging moves the list only vertically; the offset keeps
		// the grab point under the pointer.
		offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(64, Input.mousePosition.y, screenPoint.z));
	}
	
	void OnMouseDrag(){
		if(transform.localPosition.y <= 300){
			if(transform.localPosition.y >= -98){
				Vector3 curScreenPoint = new Vector3(64, Input.mousePosition.y, screenPoint.z);
				
				Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
				transform.position = curPosition;
			}
		}
	}
}
