using UnityEngine;

public class EventDelegater : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// The parent must have a method named after this object followed by OnTriggerEnter.
	/// </summary>
	void  OnTriggerEnter ( Collider other ){
		transform.parent.SendMessage(this.name + "OnTriggerEnter", other);
	}
}
