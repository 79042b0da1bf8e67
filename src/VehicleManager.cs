/*
 * Activates the player's chosen car among this object's children. It points the camera at it and
 * moves it to the current level's spawn point. Both choices are read from PlayerPrefs as 1-based
 * ids.
 */
using UnityEngine;
using EVP;

public class VehicleManager : MonoBehaviour{

    public VehicleCameraController vehicleCameraController;
    private Transform selectedCar;
    public GameObject[] Spawnpoint;

    void Awake()
    {
        
    }

    void Start()
    {
        selectedCar = GetSelectedCar(PlayerPrefs.GetInt("CarId"));
        selectedCar.gameObject.SetActive(true);
        // Child 9 of the car is used as the camera target, so every car prefab needs at least ten
        // children.
        vehicleCameraController.target = selectedCar.GetChild(9);
        selectedCar.gameObject.transform.position = Spawnpoint[PlayerPrefs.GetInt("LevelId") - 1].gameObject.transform.position;
    }

    Transform GetSelectedCar(int carId)
    {
        // CarId 1 maps to the first child, so the id must be between 1 and the child count.
        return this.transform.GetChild(carId-1);
    }


    public void Respawn()
    {
        // This needs Start to have run first, because that is where selectedCar is assigned.
        selectedCar.gameObject.GetComponent<VehicleController>().ResetVehicle();
    }
}
