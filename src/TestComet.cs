/*
 * Pressing H or V deactivates and reactivates the matching comet object, which restarts its
 * enable-time behaviour.
 */
using UnityEngine;

public class TestComet : MonoBehaviour
{

	public GameObject horizontalComet;
	public GameObject verticalComet;

	void Start ()
	{
	
	}
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.H)) {
			horizontalComet.SetActive (false);
			horizontalComet.SetActive (true);
		}
		if (Input.GetKeyDown (KeyCode.V)) {
			verticalComet.SetActive (false);
			verticalComet.SetActive (true);
		}
	}
}
