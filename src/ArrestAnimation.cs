/*
 * Sets up an arrest scene each time this object is enabled. The saved car id picks which police
 * car to show. The saved level id, together with whichever "Task" object is found in the scene,
 * picks the enemy vehicle and the enemy to show. Enabling only turns objects on. Disabling hides
 * every child from index 2 onward and returns child 1 to its starting pose, so the next enable
 * starts from the same layout.
 */
using UnityEngine;

public class ArrestAnimation : MonoBehaviour
{
    /// <summary>
    /// Indexed by CarId minus one; SetPoliceCar uses entries 0 to 3.
    /// </summary>
    public GameObject[] policeCars;
    /// <summary>
    /// SetEnemyVehicle uses entries 0 to 4, chosen per level and task.
    /// </summary>
    public GameObject[] enemyVehicles;
    public GameObject[] enemies;

    // Use this for initialization

    void OnEnable()
    {
        // CarId values outside 1 to 4, including 0 when the key was never saved, show no police
        // car.
        SetPoliceCar(PlayerPrefs.GetInt("CarId"));
        SetEnemyVehicle(PlayerPrefs.GetInt("LevelId"));
        SetEnemy(PlayerPrefs.GetInt("LevelId"));
    }

    void OnDisable()
    {
        // Starts at 2 so children 0 and 1 stay active; child 1 is moved back to a local offset of
        // 0.3 on y with zero rotation below.
        for (int i = 2; i < this.transform.childCount; i++)
            this.transform.GetChild(i).gameObject.SetActive(false);

        this.transform.GetChild(1).localPosition = new Vector3(0, 0.3f, 0);
        this.transform.GetChild(1).localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SetPoliceCar(int carId)
    {
        switch (carId)
        {
            case 1: policeCars[0].SetActive(true); break;
            case 2: policeCars[1].SetActive(true); break;
            case 3: policeCars[2].SetActive(true); break;
            case 4: policeCars[3].SetActive(true); break;
        }
    }

    /// <summary>
    /// Checks the tasks in order and stops at the first one found, so if several Task objects exist
    /// the lowest-numbered wins. GameObject.Find only returns active objects, so an inactive task
    /// counts as absent. Levels other than 3, 4, 5, 6 and 9 show no vehicle. Example: level 6 with
    /// only Task3 present activates enemyVehicles[4].
    /// </summary>
    void SetEnemyVehicle(int levelId)
    {
        switch (levelId)
        {

            case 3:
                if (GameObject.Find("Task1"))
                {
                    enemyVehicles[0].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemyVehicles[1].SetActive(true);
                }
                break;

            // Level 4 has a single task; when Task1 is absent nothing is shown.
            case 4:

                if (GameObject.Find("Task1"))
                {
                    enemyVehicles[2].SetActive(true);
                }
                break;

            case 5:

                if (GameObject.Find("Task1"))
                {
                    enemyVehicles[0].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemyVehicles[1].SetActive(true);
                }
                break;

            case 6:

                if (GameObject.Find("Task1"))
                {
                    enemyVehicles[3].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemyVehicles[1].SetActive(true);
                }
                else if (GameObject.Find("Task3"))
                {
                    enemyVehicles[4].SetActive(true);
                }

                break;

            case 9:

                if (GameObject.Find("Task1"))
                {
                    enemyVehicles[3].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemyVehicles[0].SetActive(true);
                }
                else if (GameObject.Find("Task3"))
                {
                    enemyVehicles[1].SetActive(true);
                }
                else if (GameObject.Find("Task4"))
                {
                    enemyVehicles[4].SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Uses the same level and task order as SetEnemyVehicle, so both pick the same task, but the
    /// index chosen here can differ. Example: level 5 with Task1 gives enemies[3] but
    /// enemyVehicles[0].
    /// </summary>
    void SetEnemy(int levelId)
    {
        switch (levelId)
        {

            case 3:

                if (GameObject.Find("Task1"))
                {
                    enemies[0].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemies[1].SetActive(true);
                }
                break;

            case 4:

                if (GameObject.Find("Task1"))
                {
                    enemies[2].SetActive(true);
                }
                break;

            case 5:

                if (GameObject.Find("Task1"))
                {
                    enemies[3].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemies[4].SetActive(true);
                }
                break;

            case 6:

                if (GameObject.Find("Task1"))
                {
                    enemies[0].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemies[1].SetActive(true);
                }
                else if (GameObject.Find("Task3"))
                {
                    enemies[2].SetActive(true);
                }

                break;

            // Level 9 maps Task1 and Task3 both to enemies[3], and Task2 and Task4 both to
            // enemies[4].
            case 9:

                if (GameObject.Find("Task1"))
                {
                    enemies[3].SetActive(true);
                }
                else if (GameObject.Find("Task2"))
                {
                    enemies[4].SetActive(true);
                }
                else if (GameObject.Find("Task3"))
                {
                    enemies[3].SetActive(true);
                }
                else if (GameObject.Find("Task4"))
                {
                    enemies[4].SetActive(true);
                }
                break;
        }

    }
}
