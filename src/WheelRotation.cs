using UnityEngine;

public class WheelRotation : MonoBehaviour {

    private float rotationSpeed;
	// Use this for initialization
	void Start () {
        rotationSpeed = transform.parent.GetComponent<hoMove>().speed*30;
	}
	
	// Update is called once per frame
	void Update () {
        RotateWheel();
	}

    void RotateWheel()
    {
        // Spins about the local X axis at the parent hoMove speed times 30, per second.
        transform.Rotate(rotationSpeed * Time.deltaTime,0,0);
    }
}
