using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Objectives : MonoBehaviour
{

    public GameObject objective_panel;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(ObjectivePanel_off());
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Hides the objective panel 5 seconds of scaled game time after start.
    /// </summary>
    public IEnumerator ObjectivePanel_off()
    {
        yield return new WaitForSeconds(5f);
        objective_panel.SetActive(false);
    }

}
