using UnityEngine;

public class BallScript : MonoBehaviour
{
	Ray rayToCameraPos;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	void OnMouseDown()
	{
		transform.LookAt(Camera.main.transform);
		GetComponent<Rigidbody>().AddRelativeForce(0, 0, -200);
	}
}
