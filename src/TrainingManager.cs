/*
 * Drives the training menu. Start fills levels from the training XML asset, one dictionary per
 * training with id, name, details, time and scene. It gives each grid tile's CooldownController
 * its time and shows the default training's details. OnEnable restores every cooldown from DQData,
 * where "0" means idle and any other value is the stored finish time. Choosing a tile puts its
 * entry in the static trainingData, which Train reads to decide whether to open that training's
 * scene. Execute records the current time and starts the cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;

public class TrainingManager : MonoBehaviour {

    public static Dictionary<string, string> trainingData;
    public CooldownController[] trainingCooldownUI;
    public TextAsset trainingDataAsset;
    public Transform trainingDescriptionHolder;
    public GameObject defaultTraining;
    public Transform theParentGrid;
    public GameObject trainButton;
    public GameObject leftButton;
    public GameObject rightButton;

    Dictionary<string, string> obj;
    List<Dictionary<string, string>> levels = new List<Dictionary<string, string>>();

    void OnEnable() {
        // Training ids run from 1 to the array length, and id n drives trainingCooldownUI[n - 1].
        for(int i = 1, l = trainingCooldownUI.Length; i <= l; i++) {
            if (!IsDone(i.ToString()))
            {
                TrainingUndone(i);
            }
            else {
                TrainingDone(i);
            }
        }
    }

    void Start()
    {
        CountHorses();
        StoreTrainingData();
        LoadTrainingDetails(defaultTraining);
    }

    void StoreTrainingData()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(trainingDataAsset.text);

        XmlNodeList levelsList = doc.GetElementsByTagName("training");
        foreach (XmlNode trainings in levelsList)
        {
            XmlNodeList levelsContent = trainings.ChildNodes;
            obj = new Dictionary<string, string>();
            
            foreach (XmlNode levelsItens in levelsContent)
            {
                // Only these five child tags are kept; a repeated tag inside one training makes
                // Dictionary.Add throw.
                if (levelsItens.Name == "id") { obj.Add("id", levelsItens.InnerText); }
                if (levelsItens.Name == "name") { obj.Add("name", levelsItens.InnerText); }
                if (levelsItens.Name == "details") { obj.Add("details", levelsItens.InnerText); }
                if (levelsItens.Name == "time") { obj.Add("time", levelsItens.InnerText); }
                if (levelsItens.Name == "scene") { obj.Add("scene", levelsItens.InnerText); }
            }
            levels.Add(obj);
        }

        // Needs levels to be complete, so it runs only after every training has been read.
        PopulateTrainingValues();
    }

    void CountHorses() {
        List<Dictionary<string, string>> horseList = DQData.getHorseList();
        // The paging arrows appear only when there is more than one horse to page through.
        if (horseList.Count > 1)
        {
            leftButton.SetActive(true);
            rightButton.SetActive(true);
        }
        else {
            leftButton.SetActive(false);
            rightButton.SetActive(false);
        }
    }

    void LoadTrainingDetails(GameObject theGameObject)
    {
        string id = string.Empty;
        bool isLocked = false;
        Transform item = theGameObject.transform;

        // Every sibling tile except the chosen one has its scale tween reset, and each sibling
        // must carry a TweenScale.
        foreach (Transform child in item.parent.transform) {
            if (item.name != child.name) {
                child.GetComponent<TweenScale>().Reset();
            }
        }

        // A tile is unlocked when its "Locked" child is inactive, and its name is its training id.
        if (!item.FindChild("Locked").gameObject.activeSelf)
        {
            id = item.name;
            isLocked = false;
        }
        else 
        {
            isLocked = true;
        }

        if (!isLocked)
        {
            // If no entry has this id, trainingData keeps the previous selection.
            foreach (Dictionary<string, string> data in levels)
            {
                string itemID = string.Empty;
                data.TryGetValue("id", out itemID);
                if (itemID == id)
                {
                    trainingData = data;
                    break;
                }
            }

            if (!IsDone(trainingData["id"]))
            {
                item.GetComponent<TweenScale>().Play(true);
                if (!trainingDescriptionHolder.gameObject.activeSelf)
                {
                    trainingDescriptionHolder.gameObject.SetActive(true);
                }
            } 

            item.GetComponent<TweenScale>().Play(true);
            ToggleTrainButton(true);
            trainingDescriptionHolder.FindChild("Title").GetComponent<UILabel>().text = trainingData["name"];
            trainingDescriptionHolder.FindChild("Description").GetComponent<UILabel>().text = trainingData["details"];
        }
        else {
            if (!trainingDescriptionHolder.gameObject.activeSelf)
            {
                trainingDescriptionHolder.gameObject.SetActive(true);
            }
            trainingDescriptionHolder.FindChild("Title").GetComponent<UILabel>().text = "Locked";
            trainingDescriptionHolder.FindChild("Description").GetComponent<UILabel>().text = string.Empty;
            ToggleTrainButton(false);
        }
    }

    void ShowTrainingUnavailable(string message) {
        GameObject mainAnchor = GameObject.Find("Main.anchor.center");
        string title = "Training Unavailable";
        DSGlobals.ShowDialogBox(mainAnchor, gameObject, "TrainingUnavailable", "Ok", title, message);
    }

    void ToggleTrainButton(bool trigger) {
        trainButton.SetActive(trigger);
    }

    void TrainingUnavailable() 
    { 
        
    }

    void Train() 
    {
        // A training with an empty scene does nothing when Train is pressed.
        if (trainingData["scene"] != string.Empty)
        {
            if (!IsDone(trainingData["id"]))
            {
                // A horse that is not fully rested may still train while its remaining rest is at
                // most three quarters of restingTime, for example at most 2700 out of 3600.
                float maxAvailable = SelectedHorse.restingTime * 0.75f;
                if (!SelectedHorse.IsHorseRested())
                {
                    if (SelectedHorse.GetRemainingRestTime() <= maxAvailable)
                    {
                        SceneLoader.LoadLevel(trainingData["scene"]);
                    }
                    else
                    {
                        ShowTrainingUnavailable("Your horse is still tired. Please try again later.");
                    }
                }
                else
                {
                    SceneLoader.LoadLevel(trainingData["scene"]);
                }
            }
            else 
            {
                ShowTrainingUnavailable("The training is currently cooling down. Please try again later.");
            }
        }
    }

    void DeductEnergy() 
    {
        // Adds a quarter of restingTime to the remaining rest, for example 900 for a restingTime
        // of 3600, and sets energyShotUsed to "false".
        float restTimeToAdd = SelectedHorse.restingTime * 0.25f;
        print(restTimeToAdd);
        print(SelectedHorse.GetRemainingRestTime());
        SelectedHorse.AddRemainingRestTime(restTimeToAdd);
        print(SelectedHorse.GetRemainingRestTime());
        SelectedHorse.UpdateHorseData("energyShotUsed", "false");
    }

    void PopulateTrainingValues() 
    {
        foreach (Dictionary<string, string> data in levels)
        {
            string itemID = string.Empty;
            data.TryGetValue("id", out itemID);

            // Tiles are matched to XML entries by name; if "time" does not parse, TryParse leaves
            // cdTime at 0.
            foreach(Transform child in theParentGrid) {
                if (child.name == itemID) 
                {
                    float cdTime;
                    CooldownController cooldownController = child.FindChild("Unlocked").GetComponent<CooldownController>();
                    float.TryParse(data["time"], out cdTime);
                    cooldownController.coolDownTime = cdTime;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// cooldownIndex is the 1-based training id as text; the timestamp stored here is parsed back
    /// by TrainingDone.
    /// </summary>
    public void Execute(string cooldownIndex)
    {
        if (!IsDone(cooldownIndex))
        {
            DQData.UpdateTrainingActivities(cooldownIndex, DateTime.Now.ToString());
            TrainingDone(int.Parse(cooldownIndex));
        }
    }

    void ResetTraining(string cooldownIndex) {
        // Converts the 1-based id to the array index, stops the tile's timer, then marks the
        // training idle in DQData.
        int arrIndex = int.Parse(cooldownIndex) - 1;
        trainingCooldownUI[arrIndex].Undone();
        DQData.UpdateTrainingActivities(cooldownIndex, "0");
    }

    bool IsDone (string cooldownIndex) {
        var trainingItem = DQData.GetTrainingActivities(cooldownIndex);
        // Only the exact value "0" means idle; any other stored value counts as cooling down.
        if (trainingItem == "0") {
            return false;
        }
        return true;
    }

    void TrainingDone (int cooldownIndex) {
        string strData = DQData.GetTrainingActivities(cooldownIndex.ToString());
        // Parses the string Execute stored with DateTime.Now.ToString().
        DateTime doneTime = DateTime.Parse(strData);
        trainingCooldownUI[cooldownIndex - 1].Done(doneTime);
    }

    void TrainingUndone(int cooldownIndex)
    {
        trainingCooldownUI[cooldownIndex - 1].Undone();
    }
}
