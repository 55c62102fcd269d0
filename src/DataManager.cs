using UnityEngine;
using System;

/// <summary>
/// Level, experience and the enemies of the field, on the MainGame object named "DataManager".
/// Saved keys: Lv, Exp, TotalExp, CharacterID, EvolutionType+n, EndingStat, Round, LoopPlay and
/// the eaten count per enemy type.
/// </summary>
public class DataManager : MonoBehaviour {

	// レベルごとの歩く速さ (0 から最終レベル 14 まで)
	public float[] CharaCterSpeed = new float[]{150f,150f,160f,170f,180f,190f,200f,210f,220f,230f,240f,250f,260f,270f,280f};
	// 1匹(泡1個)の経験値
	public int EnemyExp = 1;
	// フィーバーの倍率 (1桁: score の数字スプライト1枚で出す)
	public int EnemyFeverExp = 3;
	public int HomelessEnemyFeverExp = 5;
	public int EnemyFeverMaxNum = 20;
	public string[] EnemyType = new string[]{"001","002","003"};
	// 図鑑用 (2 から 16 を EvolutionType+i から読む)
	public int[] EvolutionID_Array = new int[17];

	public int GetLv;
	public string CharaSerifArrayID;
	public bool TwitterBonus = false;
	public bool HomelessFeverFlg = false;

	// 進化に要る経験値 (添字がレベル、最終レベルは進化しない)
	private int[] NeedExp = new int[]{0,5,8,12,16,20,25,30,36,42,50,60,70,80,0};
	private const int LastLv = 14;
	// フィールドの敵の数
	private const int EnemyMaxNum = 9;

	private bool ChangeFlg = false;
	private Vector3 CharacterPos;

	void Awake () {
		// エンディングを見たら新しい周回
		if (PlayerPrefs.GetInt ("EndingStat") == 2) {
			PlayerPrefs.SetInt ("Lv", 1);
			PlayerPrefs.SetInt ("Exp", 0);
			PlayerPrefs.SetString ("CharacterID", "001");
			for (int i = 0; i < EnemyType.Length; i++) {
				PlayerPrefs.SetInt ("EatEnemy" + EnemyType[i], 0);
			}
			PlayerPrefs.SetInt ("Round", PlayerPrefs.GetInt ("Round") + 1);
			PlayerPrefs.SetInt ("LoopPlay", 1);
			PlayerPrefs.SetInt ("EndingStat", 0);
		}
		GetLv = PlayerPrefs.GetInt ("Lv", 1);
		CharaSerifArrayID = PlayerPrefs.GetString ("CharacterID", "001");
	}

	void Start () {
		Boot ();
	}

	/// <summary>
	/// Reloads the saved state and stocks the field up to EnemyMaxNum, the three types in turn.
	/// </summary>
	public void Boot () {
		GetLv = PlayerPrefs.GetInt ("Lv", 1);
		CharaSerifArrayID = PlayerPrefs.GetString ("CharacterID", "001");

		// 最後のフィーバーから1日以上 (または未プレイ) ならホームレス倍率
		DateTime last;
		if (DateTime.TryParse (PlayerPrefs.GetString ("LastFeverPlayTime"), out last)) {
			HomelessFeverFlg = (DateTime.Now - last).TotalDays >= 1;
		} else {
			HomelessFeverFlg = true;
		}

		int num = 0;
		for (int i = 0; i < EnemyType.Length; i++) {
			num += GameObject.FindGameObjectsWithTag ("EnemyType" + EnemyType[i]).Length;
		}
		for (int i = num; i < EnemyMaxNum; i++) {
			EnemyCreate (i % EnemyType.Length);
		}
	}

	void EnemyCreate (int type) {
		Vector3 pos = new Vector3 (UnityEngine.Random.Range (65f, 560f), UnityEngine.Random.Range (280f, 750f), 0);
		GameObject enemy = Instantiate (Resources.Load ("Enemy" + EnemyType[type]), pos, Quaternion.identity) as GameObject;
		// Character はこの名前で種類を見る
		enemy.name = "Enemy" + EnemyType[type];
	}

	/// <summary>
	/// A kill (fever false) gives EnemyExp and restocks one enemy; a fever gives exp times the
	/// multiplier. Evolves when Exp reaches the level's need.
	/// </summary>
	public void ExpAdd (int type, int exp, bool fever) {
		int add;
		if (!fever) {
			add = EnemyExp;
			if (TwitterBonus) {
				add += Constans.APPLI.TWITTERBOUNUS;
			}
			EnemyCreate (type);
		} else {
			add = exp * (HomelessFeverFlg ? HomelessEnemyFeverExp : EnemyFeverExp);
		}
		PlayerPrefs.SetInt ("Exp", PlayerPrefs.GetInt ("Exp") + add);
		PlayerPrefs.SetInt ("TotalExp", PlayerPrefs.GetInt ("TotalExp") + add);
		PlayerPrefs.SetInt ("EatEnemy" + EnemyType[type], PlayerPrefs.GetInt ("EatEnemy" + EnemyType[type]) + 1);

		// 演出中は次の進化をしない (残りは次の加算で)
		if (!ChangeFlg && GetLv < LastLv && PlayerPrefs.GetInt ("Exp") >= NeedExp[GetLv]) {
			Evolution ();
		}
	}

	void Evolution () {
		PlayerPrefs.SetInt ("Exp", PlayerPrefs.GetInt ("Exp") - NeedExp[GetLv]);
		GetLv++;
		PlayerPrefs.SetInt ("Lv", GetLv);

		string id = GetLv.ToString ("000");
		if (GetLv == LastLv) {
			// 一番多く食べた種類で 014 / 015 / 016
			int most = 0;
			for (int i = 1; i < EnemyType.Length; i++) {
				if (PlayerPrefs.GetInt ("EatEnemy" + EnemyType[i]) > PlayerPrefs.GetInt ("EatEnemy" + EnemyType[most])) {
					most = i;
				}
			}
			id = (LastLv + most).ToString ("000");
			PlayerPrefs.SetInt ("EndingStat", 1);
		}
		PlayerPrefs.SetInt ("EvolutionType" + int.Parse (id), 1);
		PlayerPrefs.SetString ("CharacterID", id);
		CharaSerifArrayID = id;

		// 進化演出へ
		ChangeFlg = true;
		UIController ui = GameObject.Find ("UIController").GetComponent<UIController> ();
		ui.NowPlay = false;
		ui.UIActiveChange (false);
		EnemyDel ();
		GameObject chara = GameObject.Find ("Character");
		CharacterPos = chara.transform.position;
		chara.GetComponent<Character> ().CharacterChange ();
		GameObject change = Instantiate (Resources.Load ("Change"), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		change.name = "Change";
	}

	void Update () {
		// ChangeController が白の下で消したキャラを同じ場所に作り直す
		if (ChangeFlg && GameObject.Find ("Character") == null) {
			GameObject chara = Instantiate (Resources.Load ("Character"), CharacterPos, Quaternion.identity) as GameObject;
			chara.name = "Character";
		}
	}

	/// <summary>
	/// Sent by ChangeController's close button: ends the show and restarts play.
	/// </summary>
	void ChangeFix () {
		ChangeFlg = false;
		Destroy (GameObject.Find ("Change"));
		UIController ui = GameObject.Find ("UIController").GetComponent<UIController> ();
		ui.UIActiveChange (true);
		ui.NowPlay = true;
		Boot ();
	}

	public void EnemyDel () {
		for (int i = 0; i < EnemyType.Length; i++) {
			GameObject[] enemies = GameObject.FindGameObjectsWithTag ("EnemyType" + EnemyType[i]);
			foreach (GameObject enemy in enemies) {
				Destroy (enemy);
			}
		}
	}
}
