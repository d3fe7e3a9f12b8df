/*
 * Shows a torch's flame, its first child, when the torch is clicked; FireCreate spawns a new flame
 * from PrefFire at the current flame's pose and makes it the tracked flame.
 */
using UnityEngine;

public class TorchScript : MonoBehaviour {

	public GameObject Fire;
	public GameObject PrefFire;
	// Use this for initialization
	void Start () {
		Fire = transform.GetChild(0).gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnMouseDown()
	{
		Fire.SetActive(true);
	}

	public void FireCreate()
	{
		Fire = Instantiate(PrefFire, Fire.transform.position,Fire.transform.rotation);
		Fire.transform.parent = transform;
	}
}
