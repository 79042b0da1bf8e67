/*
 * Runs one gameplay level. It picks the level whose number is saved under LevelId, reveals that
 * level's tasks one at a time and updates the objective text. When the level is done, it pays out
 * cash, pauses the game and shows the completion panel. The level is the child of this object at
 * index LevelId minus 1, and each of its children is a task; a task counts as done once its
 * GameObject has been deactivated. Start activates the level and its first task, Update polls
 * every frame to move currentTaskIndex forward, and CallGameOver runs once the index passes the
 * last task.
 */
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    /// <summary>
    /// Set once in Start by GetSelectedLevel, and Update reads it every frame; Unity runs Start
    /// before the first Update, so it is assigned by then.
    /// </summary>
    GameObject currentLevel;
    public Transform objectiveBar;
    public Text totalCash;
    public GameObject LevelComplete;
    /// <summary>
    /// Index of the task child currently active. It starts at 0 and only increases, and it equals
    /// childCount once every task is done, which is the completion test in Update.
    /// </summary>
    int currentTaskIndex;

    // Use this for initialization
    void Awake()
    {

        // Filled in Awake so the label already holds a plain integer string when EarnedCash parses
        // it later; a missing Cash key reads as 0.
        totalCash.text = PlayerPrefs.GetInt("Cash").ToString();
    }
    private void Start()
    {
        GetSelectedLevel();

        // Task numbers passed to ShowObjectiveText are 1-based, hence the +1 on the 0-based index.
        ShowObjectiveText(PlayerPrefs.GetInt("LevelId"), currentTaskIndex + 1);

        GameAnalytics.NewDesignEvent("UI_Navigation:Gameplay_Screen:Screen_Opened");
        GameAnalytics.NewDesignEvent("Progression_Normal:" + PlayerPrefs.GetInt("LevelId")+ ":Started");

    }

    // Update is called once per frame
    void Update()
    {
        // While the index is below childCount a task is still pending. Once every task is done,
        // this else branch is reached on every frame from then on.
        if (currentTaskIndex < currentLevel.transform.childCount)
        {
            EnableNextTask();
        }
        else
        {
            PlayerPrefs.SetString("GameOver", "LevelComplete");
            // The completion panel being active is what keeps CallGameOver from running more than
            // once, although GameOver is rewritten each frame.
            if (!LevelComplete.activeSelf)
            {
                CallGameOver();
            }
        }

    }

    private void GetSelectedLevel()
    {
        // LevelId is 1-based while child indices are 0-based, so LevelId 3 selects child 2. A
        // LevelId of 0, or one above the child count, makes GetChild throw.
        currentLevel = transform.GetChild(PlayerPrefs.GetInt("LevelId") - 1).gameObject;
        currentLevel.SetActive(true);
        // currentTaskIndex is still 0 here, so only the first task is activated.
        currentLevel.transform.GetChild(currentTaskIndex).gameObject.SetActive(true);
    }

    private void EnableNextTask()
    {
        // The bounds make this loop body run exactly once, with i equal to currentTaskIndex.
        for (int i = currentTaskIndex; i <= currentTaskIndex; i++)
        {


            // Take a level with three tasks. Child 0 starts active; when it is deactivated, the
            // index becomes 1, child 1 is activated and the text for task 2 is shown.
            if (currentTaskIndex < currentLevel.transform.childCount && !currentLevel.transform.GetChild(i).gameObject.activeSelf)
            {
                currentTaskIndex++;
                // After the last task the index equals childCount, so nothing is activated and the
                // next Update takes the completion branch.
                if (currentTaskIndex < currentLevel.transform.childCount)
                {
                    currentLevel.transform.GetChild(i + 1).gameObject.SetActive(true);
                    ShowObjectiveText(PlayerPrefs.GetInt("LevelId"), currentTaskIndex + 1);

                }
            }
        }

    }
    /// <summary>
    /// Writes into the Text on child 1 of the bar's first child. Pairs without a case, such as
    /// level 1 task 2, leave the previous text in place but still make the bar visible.
    /// </summary>
    private void ShowObjectiveText(int levelID, int taskID)
    {
        objectiveBar.gameObject.SetActive(true);
        if (levelID == 1)
        {
            if (taskID == 1)
                objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "DRIVE POLICE CAR AND CHASE\nDOWN CRIMINAL CAR.";
        }
        if (levelID == 2)
        {
            if (taskID == 1)
                objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN ROBBER'S CAR.\nDON'T LET HIM ESCAPE.";
        }
        if (levelID == 3)
        {
            switch (taskID)
            {
                case 1:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE TERRORIST CAR AND\nARREST HIM.";
                    break;
                case 2:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CLEAR CITY AREA BY CHASING 2ND\nTERRORIST CAR AND ARREST HIM.";
                    break;
            }
        }
        if (levelID == 4)
        {
            if (taskID == 1)
                objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "SIGNAL VIOLATION IS CRIME.\nCHASE CAR AND ARREST HIM.";
        }

        if (levelID == 5)
        {
            switch (taskID)
            {
                case 1:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 1ST CRIMINAL CAR\nAND ARREST HIM.";
                    break;
                case 2:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 2ND CRIMINAL CAR\nAND ARREST HIM.";
                    break;
            }
        }
        if (levelID == 6)
        {
            switch (taskID)
            {
                case 1:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE 1ST TERRORIST CAR AND\nARREST HIM.";
                    break;
                case 2:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE 2ND TERRORIST CAR AND\nARREST HIM.";
                    break;
                case 3:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CLEAR CITY AREA BY CHASING 3RD\nTERRORIST CAR AND ARREST HIM.";
                    break;
            }
        }

        if (levelID == 7)
        {
            switch (taskID)
            {
                case 1:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE 1ST ROBBERS CAR.\nDON'T LET HIM ESCAPE.";
                    break;
                case 2:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE 2ND ROBBERS CAR.\nDON'T LET HIM ESCAPE.";
                    break;
                case 3:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE 3RD ROBBERS CAR.\nDON'T LET HIM ESCAPE.";
                    break;
            }
        }
        if (levelID == 8)
        {
            switch (taskID)
            {
                case 1:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 1ST CRIMINAL CAR.";
                    break;
                case 2:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 2ND CRIMINAL CAR.";
                    break;
                case 3:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 3RD CRIMINAL CAR.";
                    break;
            }
        }
        if (levelID == 9)
        {
            switch (taskID)
            {
                case 1:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 1ST CRIMINAL CAR\nAND ARREST HIM.";
                    break;
                case 2:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 2ND CRIMINAL CAR\nAND ARREST HIM.";
                    break;
                case 3:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 3RD CRIMINAL CAR\nAND ARREST HIM.";
                    break;
                case 4:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 4TH CRIMINAL CAR\nAND ARREST HIM.";
                    break;
            }
        }
        if (levelID == 10)
        {
            switch (taskID)
            {
                case 1:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 1ST CRIMINAL CAR.";
                    break;
                case 2:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 2ND CRIMINAL CAR.";
                    break;
                case 3:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 3RD CRIMINAL CAR.";
                    break;
                case 4:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 4TH CRIMINAL CAR.";
                    break;
                case 5:
                    objectiveBar.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "CHASE DOWN 5TH CRIMINAL CAR.";
                    break;
            }
        }
    }

    /// <summary>
    /// Adds a fixed reward for the level to the displayed total and saves it back to Cash. For
    /// example, level 3 with 1200 shown gives 2200. An id outside 1 to 10 adds nothing, but the
    /// unchanged value is still saved.
    /// </summary>
    private void EarnedCash(int levelId)
    {
        switch (levelId)
        {
            case 1:

                totalCash.text = (int.Parse(totalCash.text) + 500).ToString();
                break;
            case 2:
                totalCash.text = (int.Parse(totalCash.text) + 500).ToString();
                break;
            case 3:
                totalCash.text = (int.Parse(totalCash.text) + 1000).ToString();
                break;
            case 4:
                totalCash.text = (int.Parse(totalCash.text) + 500).ToString();
                break;
            case 5:
                totalCash.text = (int.Parse(totalCash.text) + 1000).ToString();
                break;
            case 6:
                totalCash.text = (int.Parse(totalCash.text) + 1500).ToString();
                break;
            case 7:
                totalCash.text = (int.Parse(totalCash.text) + 1500).ToString();
                break;
            case 8:
                totalCash.text = (int.Parse(totalCash.text) + 1500).ToString();
                break;
            case 9:
                totalCash.text = (int.Parse(totalCash.text) + 2000).ToString();
                break;
            case 10:
                totalCash.text = (int.Parse(totalCash.text) + 2500).ToString();
                break;
        }


        PlayerPrefs.SetInt("Cash", int.Parse(totalCash.text));
    }

    void CallGameOver()
    {
        // Cash is awarded first; the time scale of 0 that follows stops time-scaled updates and
        // physics while the UI keeps responding.
        EarnedCash(PlayerPrefs.GetInt("LevelId"));

        Time.timeScale = 0f;

        LevelComplete.SetActive(true);

        // A missing RemoveAds key reads as 0, so the interstitial shows unless a nonzero value has
        // been saved.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
        GameAnalytics.NewDesignEvent("Progression_Normal:" + PlayerPrefs.GetInt("LevelId") + ":_Completed");
    }
}
