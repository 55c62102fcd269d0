/*
 * Moves the player character toward each new touch while UIController.NowPlay is true, keeps it
 * inside a rectangle of local coordinates, and flips it to face the way it is going. Hitting an
 * enemy with one of three tags sends that enemy Death, plays the attack animation, reports
 * experience to DataManager and stops the character. The animation's endpoint event restores
 * walking. CharacterChange freezes the character on its current frame.
 */
using UnityEngine;

public class Character : MonoBehaviour {
	public GameObject DataManagerObj;
	public DataManager DataManager;
	public GameObject UIControllerObj;
	public UIController UIController;
	private tk2dSpriteAnimator myCharacter;
	private tk2dSprite myCharacterSprite;
	private bool attackFlg = false;

	/// <summary>
	/// When true, x scale is positive. Turning to face the other way negates the x scale.
	/// </summary>
	public bool nowLeft = true;
	/// <summary>
	/// These bounds are checked against localPosition, not world position.
	/// </summary>
	public float min_x = 65f;
	public float max_x = 560f;
	public float min_y = 280f;
	public float max_y = 750f;
	private float dir_Wtop;
	private float dir_Wbottom;
	private Vector3 dir_Wleft;
	private Vector3 dir_Wright;
	public float walkSpeed;
	public float speed;
	private Vector3 dir;
	private Vector3 world_pos;
	private int EnemyType;

	public GameObject attacpoint;

	void Awake(){
		DataManagerObj = GameObject.Find("DataManager");
		UIControllerObj = GameObject.Find ("UIController");
		DataManager = DataManagerObj.GetComponent<DataManager>();
		UIController = UIControllerObj.GetComponent<UIController> ();
		myCharacter = GetComponent<tk2dSpriteAnimator>();
	}

	// Use this for initialization
	void Start () {
		// The speed comes from a table indexed by level, so GetLv must be a valid index into
		// CharaCterSpeed.
		walkSpeed = DataManager.CharaCterSpeed [DataManager.GetLv];
		speed = walkSpeed;
		// LoopPlay 1 sets a fixed walking speed of 700, which each attack returns to.
		if (PlayerPrefs.GetInt ("LoopPlay") == 1) {
			speed = walkSpeed = 700f;		
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ((UIController.NowPlay) ) {
			// Only the first touch that began this frame is used, because of the break.
			for (int i = 0; i < Input.touchCount; i++) {
				Touch touch = Input.touches [i];
				if (touch.phase == TouchPhase.Began) {
					world_pos = Camera.main.ScreenToWorldPoint (touch.position);
					// dir keeps its value between touches, so the character keeps moving the last
					// way chosen. It stays still until the first touch. z is zeroed before
					// normalising so the motion stays in the plane.
					dir = world_pos - transform.position;
					dir.Set (dir.x, dir.y, 0);
					dir = dir.normalized; // wvector
					// A dir.x of exactly 0 counts as going right.
					if (nowLeft && dir.x >= 0) {	// 右へ行く場合
						transform.localScale = new Vector3 (transform.localScale.x * -1.0f, transform.localScale.y, transform.localScale.z);
						nowLeft = false;
					} else if (!nowLeft && dir.x < 0) {	// 左へ行く場合
						transform.localScale = new Vector3 (Mathf.Abs(transform.localScale.x) , transform.localScale.y, transform.localScale.z);
						nowLeft = true;
					}
				break;
				}
			}


			// At speed 700 and 60 fps, this is about 11.7 world units per frame.
			transform.position += dir * speed * Time.deltaTime;	// フレームレートを意識してスピードを算出

			if (transform.localPosition.x < min_x) {
				transform.localPosition = new Vector3(min_x, transform.localPosition.y, transform.localPosition.z);
			}
			if (transform.localPosition.y < min_y) {
				transform.localPosition = new Vector3(transform.localPosition.x, min_y, transform.localPosition.z);
			}
			if (transform.localPosition.x > max_x) {
				transform.localPosition = new Vector3(max_x, transform.localPosition.y, transform.localPosition.z);
			}
			if (transform.localPosition.y > max_y) {
				transform.localPosition = new Vector3(transform.localPosition.x, max_y, transform.localPosition.z);
			}

	}
	}

	//敵と当たると
	void attackOnTriggerEnter (Collider other) 
	{
		// attackFlg and the disabled attacpoint collider block a second hit until the attack
		// endpoint clears them.
		if((other.tag == "EnemyType001" || other.tag == "EnemyType002" || other.tag == "EnemyType003" ) && !attackFlg)
		{
			GameObject enemy = other.gameObject;

			// The attack pose is scaled to 1.3 and keeps the facing sign.
			transform.localScale=new Vector3(1.3f*(nowLeft?1f:-1f),1.3f,transform.localScale.z);
			attacpoint.collider.enabled = false;
			attackFlg=true;

			
			
			enemy.SendMessage ("Death");
			
			myCharacter.AnimationEventTriggered = HandleAnimationEvent;
			myCharacter.Play("attack");
			audio.Play();
			
			// An unknown name keeps the previous EnemyType, which starts at 0.
			if(enemy.name == "Enemy001"){
				EnemyType = 0;
			}else if(enemy.name == "Enemy002"){
				EnemyType = 1;
			}else if(enemy.name == "Enemy003"){
				EnemyType = 2;
			}
			DataManager.ExpAdd(EnemyType, 0, false); //敵の種類を飛ばす
			// Holds the character still for the whole attack.
			speed=0;

		}

	}

	void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo) {
		tk2dSpriteAnimationFrame curframe = clip.GetFrame(frameNo);
		if (clip.name == "attack") {

			if(curframe.eventInfo == "endpoint") {
				transform.localScale=new Vector3(1f*(nowLeft?1f:-1f),1f,transform.localScale.z);
				myCharacter.Play("walk");
				attacpoint.collider.enabled = true;
				attackFlg = false;
				speed=walkSpeed;
				return;
			} 


		}
	}

	public void CharacterChange() {
		speed = 0.0f;
		myCharacter.Stop ();
		myCharacterSprite = GetComponent<tk2dSprite> ();
		attacpoint.collider.enabled = false;
		// Setting the sprite by its current definition's name keeps the animator's last frame
		// showing as a still image.
		myCharacterSprite.SetSprite (myCharacterSprite.GetCurrentSpriteDef ().name);
	}

}
