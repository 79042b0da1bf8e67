/*
 * Stops a path-following vehicle when an object whose tag contains "Player" is within 10 units
 * ahead of child 0, pausing its hoMove and its wheel rotation.
 */
using UnityEngine;

public class HitControl : MonoBehaviour {

	Vector3 direction;

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		
		direction = transform.GetChild(0).forward;

		Debug.DrawRay(transform.GetChild(0).position, direction * 10, Color.green);

		RaycastHit hit;
		// A hit on any other object changes nothing, so the vehicle keeps its last state; only a
		// clear ray resumes it.
		if(Physics.Raycast(transform.GetChild(0).position, direction, out hit, 10)){

			if(hit.transform.tag.Contains("Player")){
				transform.GetComponent<hoMove>().Pause();

				foreach (WheelRotation w in transform.GetComponentsInChildren<WheelRotation> ()) {
					w.enabled = false;
				}
			}
		}
		else
		{
			transform.GetComponent<hoMove>().Resume();

			foreach (WheelRotation w in transform.GetComponentsInChildren<WheelRotation> ()) {
				w.enabled = true;
			}
		}

		
	}
}
