/*
 * Drives a wandering sprite. Every startTime seconds it picks a random target point, then glides
 * at FeverSpeed in that point's direction while spinning slightly each frame, and a fixed local
 * rectangle clamps its position. After DeathFlgChange runs, Update stops all motion and rotation.
 */
using UnityEngine;

public class FeverEnemy : MonoBehaviour {

	public float startTime;				// 動きだし　リセット時のタイム
	public float timer;					// 次の動きのタイマー
	public float FeverSpeed;			// 動くスピード
	private bool MoveFlg;				// 動いているかのフラグ
	private Vector3 dir;				// 動く方向ベクトル
	private Vector3 MovePoint;			// 動く場所
	private float rotationRam1;
	private int  rotationRamdir;
	private bool DeathFlg;


	void Start () {
		startTime = Random.Range(3.0f,6.0f);
		FeverSpeed = 100f;	// スピードアップ
		rotationRam1 = Random.Range(0f,1f);
		// Integer Random.Range excludes the max, so this is 1 or 2. With 1, Update adds
		// rotationRam1 degrees to z each frame; with 2 it subtracts them.
		rotationRamdir = Random.Range(1,3);
	}
	
	void Update () {
		if(!DeathFlg)
		{
			timer -= Time.deltaTime;

			// 時間以内に、タッチされていなければ、ランダムで移動する場所を設定し、タイムをリセット
			if(timer <= 0){
				// timer starts at 0, so the first frame already picks a target. After that a new
				// target comes every startTime seconds, which Start sets between 3 and 6.
				timer = startTime;
				int PointX = Random.Range(55,750);
				int PointY = Random.Range(600,880);
				MovePoint = new Vector3(PointX,PointY,this.transform.position.z);
			}
			
			dir = (MovePoint - transform.position).normalized;
			dir.Set(dir.x, dir.y, 0);	// 移動ベクトルを三次元にする
			transform.position += dir * FeverSpeed * Time.deltaTime;	// 移動ベクトル＊スピード＊時間間隔で少しずつ移動
			// Shifting MovePoint by the same step keeps MovePoint minus position unchanged. The
			// heading therefore stays fixed until a clamp below moves the object or the timer
			// picks a new point.
			MovePoint += dir * FeverSpeed * Time.deltaTime;
			
			if(rotationRamdir == 1){
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + rotationRam1);
			}else{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z - rotationRam1);
			}
			
			
			// 蜘蛛がはじき画面に出ないように
			if(transform.localPosition.x < 65){
				transform.localPosition = new Vector3(66,transform.localPosition.y,transform.localPosition.z);
			}
			if(transform.localPosition.y < 100) {
				transform.localPosition = new Vector3(transform.localPosition.x,99,transform.localPosition.z);
			}			
			if(transform.localPosition.x > 560) {
				transform.localPosition = new Vector3(559,transform.localPosition.y,transform.localPosition.z);
			}
			if(transform.localPosition.y > 900) {
				transform.localPosition = new Vector3(transform.localPosition.x,899,transform.localPosition.z);
			}
			
		}
	}
	

	void DeathFlgChange(){
		DeathFlg = true;
	}
}
