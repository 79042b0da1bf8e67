/*
 * Store screen whose back button returns to the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Store : MonoBehaviour {

    public void OnBack()
    {
        SceneManager.LoadScene("MainMenu");
    }
    public void OnBuy(string name)
    {

    }
}
