/*
 * Spins its object about one local axis at rotationAmount degrees per second. Any axis value other
 * than "x" or "z" means the y axis.
 */
using UnityEngine;

[System.Serializable]
public class RotateObject : MonoBehaviour {

	public float rotationAmount = 5f;
	public string axis = "y";
	private Vector3 rot;

	void Start () {
		if (axis == "x")
		{
			rot = new Vector3(1,0,0);
		}
		else if (axis == "z")
		{
			rot = new Vector3(0,0,1);
		}
		else
		{
			rot = new Vector3(0,1,0);
		}
	}
	void Update () {
		transform.Rotate (rot*rotationAmount*Time.deltaTime);
	}
}
