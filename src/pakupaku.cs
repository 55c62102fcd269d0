/*
 * Blinks the renderer every 0.2 seconds; after 21 calls it forces the renderer visible and pauses
 * for one second.
 */
using UnityEngine;


// 時々点滅をいれる

public class pakupaku : MonoBehaviour {

	private int tokidoki = 20;

	// Use this for initialization
	void Start () {
		paku();
	}
	
	void paku(){
		tokidoki --;

		this.renderer.enabled = !this.renderer.enabled;
		if(tokidoki<0){
			tokidoki=20;
			this.renderer.enabled = true;
			Invoke("paku", 1f);
		}else{
			Invoke("paku", 0.2f);
		}
	}
}
