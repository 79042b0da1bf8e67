/*
 * Tracks damage to the player car. Each non-enemy collision costs one of 20 hits and shrinks the
 * life bar, and touching water ends the run at once. Reaching zero pauses the game and shows the
 * crash panel.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LifeCounter : MonoBehaviour
{
    public RectTransform lifeBar;
    public AudioSource audioSource;
    public AudioClip collisionSound;
    /// <summary>
    /// Static, so it is shared by every instance; Start resets it to 20.
    /// </summary>
    public static int totalHits;

    public GameObject Crashed;

    // Use this for initialization
    void Start()
    {
        totalHits = 20;
    }

    void OnCollisionEnter(Collision collision)
    {
        audioSource.PlayOneShot(collisionSound);
        if (totalHits > 0 && ! collision.gameObject.tag.Contains("Enemy"))
        {
            totalHits--;

            Debug.Log("Total hits "+ totalHits);
            // Twenty steps of 0.05 take an x scale of 1 down to 0.
            lifeBar.transform.localScale = new Vector3(lifeBar.localScale.x - 0.05f, lifeBar.transform.localScale.y, lifeBar.transform.localScale.z);
        }

        if (collision.gameObject.tag.Contains("Water"))
        {
            totalHits = 0;
        }

        if (totalHits == 0)
        {
            CallGameOver();
            Debug.Log("Total hits after hits are zero " + totalHits);
        }

    }

    void CallGameOver()
    {
        Time.timeScale = 0;
        PlayerPrefs.SetString("GameOver", "Crashed");
        Crashed.SetActive(true);
        GameAnalytics.NewDesignEvent("Progression_Normal:" + PlayerPrefs.GetInt("LevelId") + ":_Failed");

        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(4);
        }
    }
}
