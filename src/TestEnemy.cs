/*
 * Moves an object relative to the player each frame. Within 600 units a randomly rotated escape
 * vector pushes it away. Then z and rotation are reset and its local position is clamped to a
 * fixed rectangle.
 */
using UnityEngine;

public class TestEnemy : MonoBehaviour {

	public GameObject player;	//プレイヤーオブジェクト
	public float speed;			//移動速度を格納
	private Vector3 dir;		//移動方向ベクトルを格納する変数
	private Vector3 dir90;
	private float dir_Wtop;
	private float dir_Wbottom;
	private Vector3 dir_Wleft;
	private Vector3 dir_Wright;
	
	public GameObject[] Wall;
	
	void Start () {
		speed = 400f;
	}
	
	void Update () {

		//プレイヤーと敵との距離をdistanceに格納
		float distance = Vector3.Distance (player.transform.position, this.transform.position);
		//プレイヤーの位置をplayerposに格納
		Vector3 playerpos = player.transform.position;
		dir = (transform.position - playerpos).normalized;	//移動方向を求める
		
		int rot	= Random.Range(0, 4);
		int	rot_Dir = 0;
		
		if(distance <= 600){
			
			if(rot == 0){
				// Each branch draws 90 to 180 inclusive, a fresh value every frame.
				rot_Dir = Random.Range(90, 181);
			}else if(rot == 1){
				rot_Dir = Random.Range(90, 181);
			}else if(rot == 2){
				rot_Dir = Random.Range(90, 181);
			}else if(rot == 3){
				rot_Dir = Random.Range(90, 181);
			}
		}
		dir.Set(dir.x, dir.y, 0);	// 移動ベクトルを三次元にする
		// dir minus dir rotated by rot_Dir gives the push. At 180 the rotated vector is -dir, so
		// the step is 2·dir straight away from the player. At 90 the step is about 1.41 long and
		// 45 degrees off. Beyond 600, rot_Dir stays 0, the difference is zero, and the object
		// stays put.
		dir90 = Quaternion.Euler(0,0,rot_Dir) * dir;
		dir = dir - dir90;

		transform.position += dir * speed * Time.deltaTime;	// 移動ベクトル＊スピード＊時間間隔で少しずつ移動
		
		transform.localPosition = new Vector3(transform.localPosition.x,transform.localPosition.y,0);
		
		transform.eulerAngles = new Vector3(0, 0, 0);
		
		
		if(transform.localPosition.x < 65){
			transform.localPosition = new Vector3(66,transform.localPosition.y,transform.localPosition.z);
		}
		
		if(transform.localPosition.y < 0) {
			transform.localPosition = new Vector3(transform.localPosition.x,1,transform.localPosition.z);
		}			
		
		if(transform.localPosition.x > 560) {
			transform.localPosition = new Vector3(559,transform.localPosition.y,transform.localPosition.z);
		}
		
		if(transform.localPosition.y > 820) {
			transform.localPosition = new Vector3(transform.localPosition.x,819,transform.localPosition.z);
		}
		
	}
	
	
	/// <summary>
	/// The body is empty, so a des message sent to this object does nothing here.
	/// </summary>
	void des(){
		
		
	}
	
}
