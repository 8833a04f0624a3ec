/*
 * Records the object's starting world position, Euler rotation and local scale on Start.
 */
using UnityEngine;

public class ButtonStats : MonoBehaviour 
{
	public Vector3 myPos;
	public Vector3 myRot;
	public Vector3 myScale;

	// Use this for initialization
	void Start () 
	{
		myPos = transform.position;
		myRot = transform.eulerAngles;
		myScale = transform.localScale;
	}

}
