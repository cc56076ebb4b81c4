/*
 * Lets the player page through their horses and see each one's stats. Start clears the stat bars,
 * loads every horse from DQData with its name, skin and gender, and starts on the currently
 * selected horse. Each change of index writes the chosen horse into SelectedHorse, changes the
 * model's texture, and fills two rows of bars: base stats, and base plus training.
 * currentHorseIndex is static, so the choice outlives this component.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrainingHorseSelector : MonoBehaviour {

    public StatValues statValues_Base;
    public StatValues statValues_Training;

    public UILabel horseName;
    public UISprite horseGenderSprite;
    public Renderer horseRenderer;
    public Animation horseAnim;

    List<HorseData> horses = new List<HorseData>();

    public static int currentHorseIndex = 0;

    void Start() {
        ResetStatsFilled();
        GetAllHorses();
        UpdateHorseData();
    }

    void GetAllHorses() {
        List<Dictionary<string, string>> horseList = DQData.getHorseList();

        if (horseList.Count > 0)
        {
            horses = new List<HorseData>();
            for (int i = 0; i < horseList.Count; i++)
            {
                // Horses keep DQData's list order; if the selected horse is not found, the static
                // index keeps its earlier value and is only clamped to the new list.
                horses.Add(GetHorseByName(horseList[i]["name"]));
                if (SelectedHorse.data.name == horses[i].name) {
                    currentHorseIndex = i;
                }
            }
        }
        else
        {
            // An empty list leaves horses empty, and UpdateHorseData then returns before reading
            // any horse.
            Debug.LogError("You have no horse on your profile. Please breed a new one.");
        }
        // Keeps an index carried over from an earlier, longer list inside the current one.
        currentHorseIndex = Mathf.Clamp(currentHorseIndex, 0, horses.Count - 1);
    }

    HorseData GetHorseByName(string name) {
        Dictionary<string, string> data = DQData.getHorseDetails(name);
        return new HorseData()
        {
            name = name,
            skin = int.Parse(data["skin"]),
            gender = data["gender"] == "Male" ? HorseDataGender.Stallion : HorseDataGender.Mare,
        };
    }

    void SelectPrevHorse() {
        // Paging stops at either end instead of wrapping.
        if (currentHorseIndex - 1 < 0) { return; }
        currentHorseIndex = Mathf.Clamp(currentHorseIndex - 1, 0, horses.Count - 1);
        UpdateHorseData();
    }

    void SelectNextHorse() {
        if (currentHorseIndex + 1 > horses.Count - 1) { return; }
        currentHorseIndex = Mathf.Clamp(currentHorseIndex + 1, 0, horses.Count - 1);
        UpdateHorseData();
    }

    void ResetStatsFilled() {
        // Loops over the two bar rows, base and training, and resets each of their six bars.
        for (int stat = 0; stat < 2; stat++)
        {
            StatValues statValue = null;
            switch (stat)
            {
                case 0: statValue = statValues_Base; break;
                case 1: statValue = statValues_Training; break;
            }
            statValue.starter.Reset();
            statValue.leader.Reset();
            statValue.closer.Reset();
            statValue.burst.Reset();
            statValue.endurance.Reset();
            statValue.competitor.Reset();
        }
    }

    void UpdateStats()
    {
        HorseStats baseStats = SelectedHorse.GetBaseStats();
        HorseStats combinedStats = HorseStats.CombineStats(baseStats, SelectedHorse.GetTrainingStats());
        // Row 0 shows base stats and row 1 shows base plus training, each as a fraction of 100, so
        // a starter of 75 fills 0.75 of its bar.
        for (int stat = 0; stat < 2; stat++)
        {
            HorseStats stats = null;
            StatValues statValue = null;
            switch (stat)
            {
                case 0: stats = baseStats; statValue = statValues_Base; break;
                case 1: stats = combinedStats; statValue = statValues_Training; break;
            }
            statValue.starter.Go(stats.starter / 100f);
            statValue.leader.Go(stats.leader / 100f);
            statValue.closer.Go(stats.closer / 100f);
            statValue.burst.Go(stats.burst / 100f);
            statValue.endurance.Go(stats.endurance / 100f);
            statValue.competitor.Go(stats.competitor / 100f);
        }
    }

    void UpdateHorseData()
    {
        // Changing the horse here also changes SelectedHorse, which the rest of the game reads.
        // With no horses there is nothing to show.
        if (horses.Count == 0) return;
        SelectedHorse.data = horses[currentHorseIndex];
        // Called after the horse is swapped in and before UpdateStats reads the horse's stats
        // through SelectedHorse.
        SelectedHorse.RefreshXMLData();

        horseName.text = SelectedHorse.data.name;

        horseRenderer.material.mainTexture = Resources.Load("horse textures/" + SelectedHorse.data.skin) as Texture;

        UpdateStats();
    }
}
