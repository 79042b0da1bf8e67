/*
 * Handles a pursued car being stopped. Three hits from the Player each cut its health bar by a
 * third, then its movement and wheel spin are halted. An objective status is then shown and hidden
 * on timers. The sequence ends by deactivating this object's grandparent, optionally after a
 * seven-second takedown display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour
{
    public Transform objectiveBar;
    public Transform healthBar;
    /// <summary>
    /// Keeps decreasing on later hits, but the equality test means the stop sequence starts only
    /// once.
    /// </summary>
    private int hitCount = 3;
    public bool isArrestAnimationShown = false;

    public GameObject takeDown;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform.tag.Contains("Player"))
        {
            hitCount--;
            if (healthBar.localScale.x > 0)
            {
                // Three steps of 0.33333334 take an x scale of 1 to about 0, and the guard stops
                // any further shrinking.
                healthBar.localScale = new Vector3(healthBar.localScale.x - 0.33333334f, 1, 1);
            }
            if (hitCount == 0)
            {
                transform.parent.GetComponent<hoMove>().Stop();
                WheelRotation[] carWheels = transform.parent.GetComponentsInChildren<WheelRotation>();
                foreach (WheelRotation carWheel in carWheels)
                {
                    carWheel.enabled = false;
                }
                StartCoroutine(ShowObjectiveStatus());


            }
        }
    }


    IEnumerator ShowObjectiveStatus()
    {
        yield return new WaitForSeconds(1);
        objectiveBar.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
        objectiveBar.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
        StartCoroutine(HideObjectiveStatus());

    }

    IEnumerator HideObjectiveStatus()
    {
        yield return new WaitForSeconds(2.5f);
        objectiveBar.gameObject.SetActive(false);
        objectiveBar.transform.GetChild(0).GetChild(3).gameObject.SetActive(false);
        if (isArrestAnimationShown)
        {
            takeDown.SetActive(true);
            yield return new WaitForSeconds(7f);
            takeDown.SetActive(false);
            transform.parent.parent.gameObject.SetActive(false);
        }
        else
        {
            transform.parent.parent.gameObject.SetActive(false);
        }
    }
}
