/*
 * Drives one fleeing enemy on a 2D playfield that wanders until the character comes near, then
 * runs from it and finally plays a death animation before destroying itself. Start caches the
 * character's attack point, the UI controller and the data manager, and derives escape speed from
 * the character's speed at the current level. Each Update, while play is on, flags which of the
 * four bounds the enemy is within 10 units of and advances a string state machine (walk_start →
 * walk → escape_start → escape → walk_start). It then moves along dir at speed and clamps the
 * position into the min/max box. Death and HandleAnimationEvent run only when called from
 * elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Enemy : MonoBehaviour {
		public GameObject Character;
		tk2dSpriteAnimator EnemyAnimation;
		public GameObject img;
		public float speed;
		public Vector3 dir;
		public bool nowLeft = true;
		public string state = "walk";
		public float walkTime = 3f;
		public float escapeTime = 0.3f;
		public float walkSpeed = 10f;
		public float walkSpeedRangeBand;
		public float escapeSpeed;
		public float escapeSpeedRangeBand = 100f;
		public float searchRadius = 100f;
		public float searchRadiusRangeBand;
		public float min_x = 65f;
		public float max_x = 560f;
		public float min_y = 280f;
		public float max_y = 750f;
		public LineRenderer l1;
		public LineRenderer l2;
		public GameObject UIControllerObj;
		public UIController UIController;
		public DataManager DataManager;
		public float playermm;
		/// <summary>
		/// Last frame's wall flags. Escape compares them with this frame's flags so that selectDir
		/// runs only on the frame a wall is first reached, not on every frame spent touching it.
		/// </summary>
		Dictionary<Vector3, bool> lastWallCollition = new Dictionary<Vector3, bool>() {
			{ Vector3.up, false },
			{ Vector3.left, false },
			{ Vector3.down, false },
			{ Vector3.right, false }
		};
		Dictionary<Vector3, bool> wallCollition = new Dictionary<Vector3, bool>() {
			{ Vector3.up, false },
			{ Vector3.left, false },
			{ Vector3.down, false },
			{ Vector3.right, false }
		};

		private bool veryNear;
		private bool lastVeryNear;
		public bool viewDebug = false;

		void _d(string m){
				if(!viewDebug)return;
				Debug.Log(m);
		}
	
		// Use this for initialization
		void Start () {
				// Distances and away-vectors are measured from the character's attack point
				// object, not from the Character object itself.
				Character = GameObject.Find("Character").GetComponent<Character>().attacpoint;
				UIControllerObj = GameObject.Find("UIController");
				UIController = UIControllerObj.GetComponent<UIController>();
				DataManager = GameObject.Find("DataManager").GetComponent<DataManager>();

				float charaspeed = DataManager.CharaCterSpeed [DataManager.GetLv];
				// For example, a character speed of 200 gives escapeSpeed 100 and band 20, so each
				// escape picks a speed in 100 to 120.
				escapeSpeed = charaspeed/2f;
				escapeSpeedRangeBand = charaspeed/10f;
				
				dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0);
				speed = walkSpeed + UnityEngine.Random.Range(0f, walkSpeedRangeBand);
				// The collider is only turned on three seconds after spawn by ColliderActive.
				Invoke("ColliderActive", 3f);
		}
		
		void ColliderActive(){
				collider.enabled = true;
		}

		/// <summary>
		/// Unit vector pointing from the character to this enemy, that is, the direction that leads
		/// away.
		/// </summary>
		Vector3 usagiVector(){
				return (transform.position - Character.transform.position).normalized;
		}
		
		/// <summary>
		/// The four limit flags are indexed up, right, down, left, and only directions whose flag
		/// is true are candidates. "min" returns the candidate most aligned toward the character
		/// and anything else returns the one most aligned away, by dot product with usagiVector.
		/// Candidates with equal dot products share one key, and the later one overwrites the
		/// earlier.
		/// </summary>
		Vector3 usagiDirection(string option, bool[] limit = null){
				Vector3 vector = usagiVector();
				Dictionary<float, Vector3> result = new Dictionary<float, Vector3>();
				Dictionary<Vector3, float> result_rev = new Dictionary<Vector3,float>();
				if(limit == null || limit[0]){result[Vector3.Dot(vector, Vector3.up)] = Vector3.up;result_rev[Vector3.up] = Vector3.Dot(vector, Vector3.up);}
				if(limit == null || limit[1]){result[Vector3.Dot(vector, Vector3.right)] = Vector3.right;result_rev[Vector3.right] = Vector3.Dot(vector, Vector3.right);}
				if(limit == null || limit[2]){result[Vector3.Dot(vector, Vector3.down)] = Vector3.down;result_rev[Vector3.down] = Vector3.Dot(vector, Vector3.down);}
				if(limit == null || limit[3]){result[Vector3.Dot(vector, Vector3.left)] = Vector3.left;result_rev[Vector3.left] = Vector3.Dot(vector, Vector3.left);}

				return option == "min" ? result[result.Keys.Min()] : result[result.Keys.Max()];
		}
		
		/// <summary>
		/// Turns off blocked directions and the unwanted ones in nexts, then sets dir to the first
		/// entry still true. If none stays true, dir is left as it was.
		/// </summary>
		void selectDir(){
				Dictionary<Vector3, bool> nexts = new Dictionary<Vector3, bool>() {
						{ Vector3.up, true }, { Vector3.left, true }, { Vector3.down, true }, { Vector3.right, true }
				};
				
				_d("衝突状況 up=" + wallCollition[Vector3.up] + "/left=" + wallCollition[Vector3.left] + "/down=" + wallCollition[Vector3.down] +"/right=" + wallCollition[Vector3.right]);
				// In a corner, only the two open axes are candidates. The one leading more toward
				// the character is disabled, so the enemy slides along the remaining open wall.
				// With the character up and right of a bottom-left enemy, the away vector is
				// (-0.6,-0.8): up scores -0.8 and right -0.6, so up is disabled and dir becomes
				// right.
				if(wallCollition[Vector3.left] && wallCollition[Vector3.down]){ // 左下角
						bool[] limit = new bool[]{true, true, false, false};
						nexts[usagiDirection("min", limit)] = false;
						nexts[Vector3.down] = false;
						nexts[Vector3.left] = false;
						_d("左下角に来たときの判定");
						
				}else if(wallCollition[Vector3.left] && wallCollition[Vector3.up]){ // 左上角
						bool[] limit = new bool[]{false, true, true, false};
						nexts[usagiDirection("min", limit)] = false;
						nexts[Vector3.up] = false;
						nexts[Vector3.left] = false;
						_d("左上角に来たときの判定");
				
				}else if(wallCollition[Vector3.right] && wallCollition[Vector3.down]){ // 右下角
						bool[] limit = new bool[]{true, false, false, true};
						nexts[usagiDirection("min", limit)] = false;
						nexts[Vector3.down] = false;
						nexts[Vector3.right] = false;
						_d("右下角に来たときの判定");
						
				}else if(wallCollition[Vector3.right] && wallCollition[Vector3.up]){ // 右上角
						bool[] limit = new bool[]{false, false, true, true};
						nexts[usagiDirection("min", limit)] = false;
						nexts[Vector3.up] = false;
						nexts[Vector3.right] = false;
						_d("右上角に来たときの判定");
						
				}else if(wallCollition[Vector3.right] || wallCollition[Vector3.left]){ // 左右で壁に衝突中
						nexts[Vector3.right] = false;
						nexts[Vector3.left] = false;
						// A positive y means the enemy is above the character, so down, which
						// leads toward it, is blocked and up remains.
						nexts[usagiVector().y > 0 ? Vector3.down : Vector3.up] = false;
						_d("縦壁とぶつかったときの判定");
						
				}else if(wallCollition[Vector3.down] || wallCollition[Vector3.up]){ // 上下で壁に衝突中
						nexts[Vector3.up] = false;
						nexts[Vector3.down] = false;
						nexts[usagiVector().x > 0 ? Vector3.left : Vector3.right] = false;
						_d("横壁とぶつかったときの判定");
						
				}else{ // 壁にぶつかってない場合
						nexts[Vector3.up] = false;
						nexts[Vector3.left] = false;
						nexts[Vector3.right] = false;
						nexts[Vector3.down] = false;
						_d("どこの壁にもぶつかってない場合");
						nexts[usagiDirection("max")] = true;
				}
				foreach(var next in nexts){
						if(next.Value){
								dir = next.Key;
								break;
						}
				}
		}
		
		// Update is called once per frame
		void Update () {
			if (UIController.NowPlay) {
				playermm = Vector3.Distance (Character.transform.position, transform.position);
				float hitrange = 10f;
				// The flags are rebuilt as a new dictionary each frame, so the reference kept in
				// lastWallCollition keeps the previous frame's values.
				wallCollition = new Dictionary<Vector3, bool> () {
						{ Vector3.up, false }, { Vector3.left, false }, { Vector3.down, false }, { Vector3.right, false }
				};
				// Flags are raised 10 units before the actual bound, so a wall is detected before
				// the clamp at the end of the frame is reached.
				if (transform.position.x <= min_x + hitrange) {
						wallCollition [Vector3.left] = true;
				}

				if (transform.position.y <= min_y + hitrange) {
						wallCollition [Vector3.down] = true;
				}

				if (transform.position.x >= max_x - hitrange) {
						wallCollition [Vector3.right] = true;
				}

				if (transform.position.y >= max_y - hitrange) {
						wallCollition [Vector3.up] = true;
				}

				if (state == "escape_start") {
						selectDir ();
						speed = escapeSpeed + UnityEngine.Random.Range (0f, escapeSpeedRangeBand);
						state = "escape";
						escapeTime = 0.5f;
				}

				if (state == "escape") {
						if (lastWallCollition [Vector3.left] == false && wallCollition [Vector3.left] == true) {
								selectDir ();
						}

						if (lastWallCollition [Vector3.down] == false && wallCollition [Vector3.down] == true) {
								selectDir ();
						}

						if (lastWallCollition [Vector3.right] == false && wallCollition [Vector3.right] == true) {
								selectDir ();
						}

						if (lastWallCollition [Vector3.up] == false && wallCollition [Vector3.up] == true) {
								selectDir ();
						}

						// Being within 100 units also triggers a new direction, but only on the
						// frame that distance is first crossed.
						veryNear = playermm < 100f ? true : false;
						if (veryNear && !lastVeryNear) {
								selectDir ();
						}
						lastVeryNear = veryNear;

						lastWallCollition = wallCollition;

						escapeTime -= Time.deltaTime;
						// Escape ends only once the 0.5 second minimum has run out and the
						// character is beyond the search radius plus a fresh random margin.
						if (playermm > searchRadius + UnityEngine.Random.Range (0f, searchRadiusRangeBand) && 0f > escapeTime) {
								state = "walk_start";
								escapeTime = 0f;
						}
				}

				if (state == "walk_start") {
						speed = walkSpeed + UnityEngine.Random.Range (0f, walkSpeedRangeBand);
						// Integer Random.Range excludes its maximum, so this turns dir by a whole
						// angle from 0 to 359 degrees.
						dir = Quaternion.Euler (0, 0, UnityEngine.Random.Range (0, 360)) * dir;
						walkTime = UnityEngine.Random.Range (2f, 5f);
						state = "walk";
				}

				if (state == "walk") {
						walkTime -= Time.deltaTime;				

						// Each frame the detection radius gets a new random extra from 0 to
						// searchRadiusRangeBand, so the trigger distance varies.
						if (playermm < searchRadius + UnityEngine.Random.Range (0f, searchRadiusRangeBand)) {
								state = "escape_start";
						} else if (transform.position.x <= min_x || transform.position.x >= max_x) {
								dir = Quaternion.Euler (0, 0, UnityEngine.Random.Range (-45, 45)) * (usagiVector ().y > 0 ? Vector3.down : Vector3.up);
						} else if (transform.position.y <= min_y || transform.position.y >= max_y) {
								dir = Quaternion.Euler (0, 0, UnityEngine.Random.Range (-45, 45)) * (usagiVector ().x > 0 ? Vector3.left : Vector3.right);
						} else if (0f > walkTime) {
								dir = Quaternion.Euler (0, 0, UnityEngine.Random.Range (-45, 45)) * usagiDirection ("max", null);
								speed = walkSpeed + UnityEngine.Random.Range (0f, walkSpeedRangeBand);
								walkTime = UnityEngine.Random.Range (2f, 5f);
						}
				}

				// dir is not normalised. It has unit length from selectDir but may be shorter
				// after the random start vector, so actual speed can be below speed.
				var added = dir * speed * Time.deltaTime;

				transform.position = transform.position + added;

				// The x scale is flipped only when the sign of dir.x changes, and nowLeft records
				// which way the sprite currently faces.
				if (nowLeft && dir.x >= 0) {
						transform.localScale = new Vector3 (-1, 1, 1);	
						nowLeft = false;
				} else if (!nowLeft && dir.x < 0) {
						transform.localScale = new Vector3 (1, 1, 1);	
						nowLeft = true;
				}
				transform.eulerAngles = new Vector3 (0, 0, 0);		

				// The position is clamped after the move, so the enemy never ends a frame outside
				// the min/max box.
				if (transform.position.x < min_x) {
						transform.position = new Vector3 (min_x, transform.position.y, transform.position.z); 		
						
				}

				if (transform.position.y < min_y) {
						transform.position = new Vector3 (transform.position.x, min_y, transform.position.z); 		

				}

				if (transform.position.x > max_x) {
						transform.position = new Vector3 (max_x, transform.position.y, transform.position.z); 		

				}

				if (transform.position.y > max_y) {
						transform.position = new Vector3 (transform.position.x, max_y, transform.position.z); 		
				}
			}
		}

		/// <summary>
		/// Disables the collider and zeroes speed, then hooks the animator's event callback before
		/// starting the death clip.
		/// </summary>
		void Death(){
				collider.enabled = false;
				speed = 0f;
				EnemyAnimation = img.GetComponent<tk2dSpriteAnimator>();
				EnemyAnimation.AnimationEventTriggered = HandleAnimationEvent;
				EnemyAnimation.Play ("death");
		}
		
		
		void HandleAnimationEvent(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frameNo){
				tk2dSpriteAnimationFrame frame = clip.GetFrame(frameNo);

				// The object is destroyed only on the frame of the death clip that carries the
				// "endpoint" event, so the animation plays through first.
				if(clip.name=="death"&&frame.eventInfo == "endpoint"){
						Destroy(gameObject); 	
				}
		}		
}
