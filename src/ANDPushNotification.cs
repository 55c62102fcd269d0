/*
 * Creates a new GameObject carrying an ANDROIDPushNotificationObject component on start, then
 * initializes GCM on it with a package name, sender ID and API key.
 */
using UnityEngine;

public class ANDPushNotification : MonoBehaviour
{

    void Start()
    {
        Debug.Log ("Start ANDPushNotification");
		ANDROIDPushNotificationObject push = new GameObject ("ANDROIDPushNotificationObject").AddComponent<ANDROIDPushNotificationObject> ();
		push.InitGCM ("com.example.busuikusei", "YOUR_GCM_SENDER_ID", "YOUR_GCM_API_KEY");
	}

}
