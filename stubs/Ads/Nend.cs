// Stand-in for the nend ad SDK (NendAdBanner, NendAdIcon): each ad view keeps and prints what it was
// asked to do; nothing is shown.
using UnityEngine;

public class NendAdBanner : MonoBehaviour {
	public bool shown;
	public bool adDestroyed;

	public void Show () { shown = true; Debug.Log("[nend] banner " + name + " Show"); }
	public void Hide () { shown = false; Debug.Log("[nend] banner " + name + " Hide"); }
	public void Destroy () { shown = false; adDestroyed = true; Debug.Log("[nend] banner " + name + " Destroy"); }
}

public class NendAdIcon : MonoBehaviour {
	public bool shown;
	public bool adDestroyed;
	public int resumed;

	public void Show () { shown = true; Debug.Log("[nend] icon " + name + " Show"); }
	public void Hide () { shown = false; Debug.Log("[nend] icon " + name + " Hide"); }
	public void Resume () { resumed++; Debug.Log("[nend] icon " + name + " Resume"); }
	public void Destroy () { shown = false; adDestroyed = true; Debug.Log("[nend] icon " + name + " Destroy"); }
}
