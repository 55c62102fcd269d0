/*
 * Generic MonoBehaviour base whose Instance looks up and caches the scene's object of type T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;
	
	public static T Instance {
		get {
			// The lookup runs only while nothing is cached. When nothing is found, it logs an
			// error and returns null.
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					Debug.LogError (typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
}
