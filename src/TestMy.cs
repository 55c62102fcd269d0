/*
 * Moves this object toward the point where a touch begins and keeps it inside a fixed local
 * rectangle. On a trigger hit it sends des to the other object.
 */
using UnityEngine;

public class TestMy : MonoBehaviour {
	
	private float dir_Wtop;
	private float dir_Wbottom;
	private Vector3 dir_Wleft;
	private Vector3 dir_Wright;
	
	public GameObject[] Wall;
	public float speed;			//移動速度を格納
	private Vector3 dir;		//移動方向ベクトルを格納する変数
	private Vector3 world_pos = new Vector3(0,0,0);		// 角度を求めるポインタ位置を格納する変数
	
	// Use this for initialization
	void Start () {
		speed = 1000f;
	}
	
	// Update is called once per frame
	void Update () {

		for(int i=0; i<Input.touchCount; i++) {
			Touch t = Input.touches[i];
			
			if(t.phase == TouchPhase.Began) {
				//タッチバイポジションデバイスから2D変換
				world_pos = Camera.main.ScreenToWorldPoint(t.position);
				// Only the first touch that began this frame sets the target.
				break;
			}
		}
		
		
		dir = (world_pos - transform.position).normalized;	//移動方向を求める
		dir.Set(dir.x, dir.y, 0);	// 移動ベクトルを三次元にする
		transform.position += dir * speed * Time.deltaTime;	// 移動ベクトル＊スピード＊時間間隔で少しずつ移動
		// Moving world_pos by the same step keeps the offset fixed, so the object keeps the same
		// heading until a clamp or a new touch changes it. Before any touch, the heading points
		// toward the world origin.
		world_pos += dir * speed * Time.deltaTime;
		
		if(transform.localPosition.x < 65){
			transform.localPosition = new Vector3(66,transform.localPosition.y,transform.localPosition.z);
		}
		
		if(transform.localPosition.y < 280) {
			transform.localPosition = new Vector3(transform.localPosition.x,281,transform.localPosition.z);
		}			
		
		if(transform.localPosition.x > 560) {
			transform.localPosition = new Vector3(559,transform.localPosition.y,transform.localPosition.z);
		}
		
		if(transform.localPosition.y > 750) {
			transform.localPosition = new Vector3(transform.localPosition.x,749,transform.localPosition.z);
		}

		
		
	}
	
	// 当たった時
	void OnTriggerEnter (Collider other)
	{
		Debug.Log ("Hit");
		// SendMessage with default options logs an error if the other object has no des method.
		other.SendMessage("des");
	}
	
	
}
