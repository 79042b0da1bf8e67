// Stand-in for the EVP vehicle physics package: the controller drives its car from the scene's
// UserControls (raceBrake forward or back, leftRight turning while it moves) and sets it upright
// on ResetVehicle; the audio and the camera only hold what the scripts set.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float speed = 10, turnRate = 60;

        void FixedUpdate()
        {
            UserControls controls = FindObjectOfType<UserControls>();
            if (!controls) return;
            transform.Rotate(0, controls.leftRight * controls.raceBrake * turnRate * Time.deltaTime, 0);
            transform.position = transform.position + transform.forward * (controls.raceBrake * speed * Time.deltaTime);
        }

        /// <summary>Stands the car upright, keeping its heading.</summary>
        public void ResetVehicle()
        {
            Vector3 f = transform.forward;
            transform.localRotation = Quaternion.Euler(0, MathF.Atan2(f.x, f.z) * 180 / MathF.PI, 0);
        }
    }

    public class VehicleAudio : Behaviour { }

    public class VehicleCameraController : MonoBehaviour
    {
        public Transform target;
    }
}
