using UnityEngine;

/// <summary>
/// Debug log helper. The query classes add it as a component and set fileName, so each line
/// names the file and the method it came from.
/// </summary>
public class DBG : MonoBehaviour {
	public string fileName;

	public void MyDebug (string method, string message) {
		Debug.Log ("[" + fileName + "] " + method + " : " + message);
	}
}
