using UnityEngine;
using System.Collections.Generic;

public class FlashRotate : MonoBehaviour {

	public float speed;
	List<Transform> flashChild = new List<Transform> ();

	// Use this for initialization
	void Start () {
		// Get child flash in item
		foreach (Transform fChild in transform.GetComponentInChildren<Transform>()){
			// Only direct children are collected; Update needs at least two or it throws.
			flashChild.Add (fChild);
		}		
	}

	// Update is called once per frame
	void Update () {
		// Spin the first two flashes in opposite directions by speed degrees each frame.
		flashChild[0].Rotate(Vector3.forward, speed);
		flashChild[1].Rotate(Vector3.forward, -speed);
	}
}
