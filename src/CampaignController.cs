/*
 * Works out which race the selected horse runs next and prepares the field of racers for it.
 * CheckProgress reads the horse's saved record from SelectedHorse.rawXMLData and chooses between
 * two maps. A horse still in classes E to A gets its class qualifier. A horse in class "Derby"
 * gets the first unfinished derby track, or the Derby Cup once derbyCupQualified is set. For that
 * race it lights the map sprites, turns the disc to the race's slot, and fills the race name and
 * track description labels. Start then calls InitializeRacers, which clears RaceInitializer and
 * registers the player in a random slot and AI opponents in every other slot. The AI opponents
 * have unique names and stats randomized from the player's own training, feeding and equipment
 * stats. LoadRace loads whatever scene CheckProgress stored in sceneToLoad.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Random = UnityEngine.Random;

public class CampaignController : MonoBehaviour {

    public GameObject spinningDisc;
    public GameObject derbyMapHolder;
    public GameObject qualifierMapHolder;
    public UISprite[] derby_images;
    public UISprite[] qualifier_images;
    public UISprite derbyCupSprite;
    public TweenRotation rotationTween;
    public UILabel desc;
    public GameObject arrow;
    public UILabel nextRace;

    /// <summary>
    /// Qualifier names indexed 0 to 4 for classes E to A, the same index CheckProgress computes as
    /// classInt.
    /// </summary>
    string[] preDerbyRaces = new string[] { "Class E Qualifier", "Class D Qualifier", "Class C Qualifier", "Class B Qualifier", "Class A Qualifier" };
    /// <summary>
    /// derbyRaces and raceScenes are read with the same index, so entry n of one must match entry n
    /// of the other; index 5 is the Derby Cup.
    /// </summary>
    string[] derbyRaces = new string[] { "Carlyle Classic", "Ocala Oaks Derby", "Betty Lamar Memorial", "Royal Baron Derby", "John Whitney Stakes", "Derby Quest Cup" };
    string[] raceScenes = new string[] { "carlyle-classic", "ocala-oaks", "betty-lamar", "royal-baron", "johnwhitney-stakes", "derby-cup" };
    /// <summary>
    /// Looked up with Array.IndexOf on the saved lastRaceClass, so position here is the track index
    /// that race counts as.
    /// </summary>
    string[] classes = new string[] { "E", "D", "C", "B", "A", "Derby" };
    /// <summary>
    /// Four handicapped and three unhandicapped flags, shuffled each time racers are built and
    /// consumed one per AI racer, so the field can hold at most seven AI opponents.
    /// </summary>
    bool[] handicapped = new bool[] { true, true, true, true, false, false, false };
    /// <summary>
    /// Names are removed as they are drawn, so no two AI racers in one race share a name, and the
    /// list must hold at least as many names as there are AI racers.
    /// </summary>
    List<string> aiNames = new List<string>() { "Norava", "Pristina", "Alisa Jay", "Witty Whit", "Go Georgia Go", "Dashing Dobbin", "Tempest Titus", "Enchantress", 
        "Twin Becky", "Easy Izzy", "Daisy Robber", "Sweet Violet", "Winter Shadow", "Red Bug", "Winchenzo", "Crazy Willow", "Furious Flower", "Amazing Alex", "Wade's Warrior", "Super Jake",
        "Murdog", "Colonel Kevin", "King Of Leisure", "Real Cocky", "Power Jack", "Flashburn", "Warren's Way", "Aussie Ed", "Call Me Buzz", "Front Paige", "Speedy Spencer", "Andy's Boss", "Sandy Dandy",
        "Miles Away", "Mighty Mikey", "Jumpy Jansen" };
    string sceneToLoad;
    Dictionary<string, string> horseData;
    bool derbyCupQualified = true;
    string myClass = "E";

    void Start()
    {
        // Label width is set before CheckProgress writes the description text into desc.
        AdjustUILabelWidth();
        CheckProgress();
        InitializeRacers();
    }

    void AdjustUILabelWidth() {
        // Picks desc's line width from the aspect ratio, for example 1920x1080 gives 1.78 and 681,
        // 1024x768 gives 1.33 and 363, and 1280x800 gives 1.6 and 489; a ratio of exactly 1.4 or
        // 1.7 matches no branch and leaves the width unchanged.
        float ratio = (float)Screen.width / (float)Screen.height;
        if (ratio > 1.7f)
        {
            desc.lineWidth = 681;
        }
        else if (ratio < 1.4f)
        {
            desc.lineWidth = 363;
        }
        else if(ratio > 1.4f && ratio < 1.7f)
        {
            desc.lineWidth = 489;
        }
    }
    void CheckProgress()
    {
        // Every key read below must be present in this record, since the Dictionary indexer throws
        // KeyNotFoundException on a missing key.
        horseData = SelectedHorse.rawXMLData;
        myClass = horseData["horseClass"];
        // Exactly one of the two maps is shown, chosen by whether the class is "Derby".
        derbyMapHolder.SetActive(myClass == "Derby");
        qualifierMapHolder.SetActive(myClass != "Derby");

        derbyCupQualified = StringToBool(horseData["derbyCupQualified"]);
        int classInt = 0;
        if (myClass == "Derby")
        {
            if (derbyCupQualified)
            {
                // A qualified horse sees all five derby tracks greyed out and only the cup lit;
                // the disc is not spun and the arrow is hidden.
                for (int i = 0; i < 5; i++) { Derby(false, i); }
                derbyCupSprite.spriteName = "X_derby_active";
                sceneToLoad = raceScenes[5];
                nextRace.text = derbyRaces[5];
                desc.text = showTrackDescription(5);
                classInt = 5;
                arrow.SetActive(false);
            }
            else
            {
                // Each completed derby track is lit, mapping class A to track 4 down to class E at
                // track 0.
                Derby(StringToBool(horseData["raceCompleted_A"]), 4);
                Derby(StringToBool(horseData["raceCompleted_B"]), 3);
                Derby(StringToBool(horseData["raceCompleted_C"]), 2);
                Derby(StringToBool(horseData["raceCompleted_D"]), 1);
                Derby(StringToBool(horseData["raceCompleted_E"]), 0);

                // Built in E, D, C, B, A order so that index j here is the same index as
                // derbyRaces[j] and raceScenes[j].
                bool[] boolRaceClasses = new bool[]{StringToBool(horseData["raceCompleted_E"]),
                                StringToBool(horseData["raceCompleted_D"]), StringToBool(horseData["raceCompleted_C"]), 
                                StringToBool(horseData["raceCompleted_B"]), StringToBool(horseData["raceCompleted_A"])};
                // IndexOf returns -1 when lastRaceClass is not in classes, which the search below
                // treats as "start at track 0".
                int currentClassInt = System.Array.IndexOf(classes, horseData["lastRaceClass"]);
                int next = currentClassInt;

                // Coming back from the Derby, the run restarts at track 0, which is lit without
                // consulting the completion flags.
                if (horseData["lastRaceClass"] == "Derby")
                {
                    SpinTo(0);
                    Derby(true, 0);
                    nextRace.text = derbyRaces[0];
                    desc.text = showTrackDescription(0);
                    sceneToLoad = raceScenes[0];
                    classInt = 0;
                }
                else 
                {
                    // Visits the five tracks starting one after the last raced track and wrapping,
                    // for example next = 2 gives j = 3, 4, 0, 1, 2, and next = -1 gives j = 0, 1,
                    // 2, 3, 4.
                    for (int i = 5; i < 10; i++)
                    {
                        int j = ((next + i) % 5 + 1) % 5;
                        if (!boolRaceClasses[j])
                        {
                            nextRace.text = derbyRaces[j];
                            desc.text = showTrackDescription(j);
                            sceneToLoad = raceScenes[j];
                            classInt = j;
                            SpinTo(j);
                            Derby(true, j);
                            break;
                        }
                    }
                }
            }
        }
        else {
            // Maps the qualifier class letter to its slot; an unlisted value leaves classInt at 0,
            // the class E race.
            switch (horseData["horseClass"]) {
                case "A": classInt = 4; break;
                case "B": classInt = 3; break;
                case "C": classInt = 2; break;
                case "D": classInt = 1; break;
                case "E": classInt = 0; break;
            }
            nextRace.text = preDerbyRaces[classInt];
            // Passing 1 drops the introductory paragraph, so qualifiers show only the track facts.
            desc.text = showTrackDescription(classInt, 1);
            SpinTo(classInt);
            // Lights every qualifier sprite from E up to the current class.
            Qualifier(classInt);
            sceneToLoad = raceScenes[classInt];
        }
    }

    string showTrackDescription(int id, int isQualifier = 0) {
        // Returns the bullet-point track facts for ids 0 to 5, prefixed by an intro paragraph only
        // when isQualifier is 0; any other id yields an empty string.
        string description = string.Empty, intro = string.Empty;
        switch (id) { 
            case 0: 
                if (isQualifier == 0) {
                    intro = "Carlyle Classic, the host for the season’s kick-off is located 30miles North of Tapsy City. \n \n";
                }
                description = intro + "- 1-mile oval \n- Homestretch: 90 feet wide \n- Backstretch: 80 feet wide \n- 5% banking on turns \n- Distance from the start/finish line to the first turn: 330 feet \n- Surface: sandy loam"; 
                break;
            case 1:
                if (isQualifier == 0) {
                    intro = "Ocala Oaks, a race track with a very generous stabling facility is located 15miles West of Tapsy City. \n \n";
                }
                description = intro + "- 1-mile oval (2 furlong, 7 furlong chutes) \n- 85 feet wide \n- 6% banking on turns \n- Distance from 6 furlong start to first turn: 1,650 feet \n- Distance from final turn to finish line: 975 feet \n- Surface: Polytrack"; 
                break;
            case 2:
                if (isQualifier == 0) {
                    intro = "Betty Lamar, rated as one of the best surface racing track is located 20miles North-West of Tapsy City. \n \n";
                }
                description = intro + "- 1-mile oval with a one mile chute \n- 75 feet wide \n- 4 1/2% banking on turns \n- Distance from final turn to finish line: 976 feet \n- Surface: sandy loam"; 
                break;
            case 3:
                if (isQualifier == 0) {
                    intro = "Royal Baron located 50miles South-East of Tapsy City. Consistently regarded as the greenest horse racing track. \n \n";
                }
                description = intro + "- 1-mile oval \n- 75 feet wide \n- 4% banking on turns \n- Distance from final turn to finish line: 930 feet \n- Surface: Polytrack"; 
                break;
            case 4:
                if (isQualifier == 0) {
                    intro = "Johnwhitney Stakes is located 10 miles North-East of Tapsy City. This horse race track is the venue for the final tournament before the Derby Cup. \n \n";
                }
                description = intro + "- 1-mile oval with a one mile chute \n- Homestretch: 92 feet wide \n- Backstretch: 92 feet wide \n- 4 1/2% banking on turns \n- Distance from final turn to finish line: 1,028 feet \n- Surface: loose Polytrack"; 
                break;
            case 5:
                if (isQualifier == 0) {
                    intro = "Derby Cup, a horse racing track located at the heart of Tapsy City, where the final racing event of the year are held. \n \n";
                }
                description = intro + "- 1-mile oval with a one mile chute \n- Homestretch: 80 feet wide \n- Backstretch: 80 feet wide \n- 4% banking on turns \n- Distance from 1-1⁄16 mile start to first turn: 485 feet \n- Distance from 1-1/8 mile start to first turn: 815 feet \n- Distance from final turn to finish line: 1,235 feet \n- Surface: sandy loam"; 
                break;
        }
        return description;
    }

    bool StringToBool(string str) {
        // Case-insensitive match against "true"; any other text, including "1" or "yes", gives
        // false.
        return str.ToLower() == "true" ? true : false;
    }

    /// <summary>
    /// Each of the five slots is 72 degrees apart on the disc's Z axis, so position 3 tweens from
    /// the current angles to 216 degrees.
    /// </summary>
    void SpinTo(float position) {
        float next = 72 * position;
        rotationTween.from = rotationTween.transform.eulerAngles;
        rotationTween.to = new Vector3(0, 0, next);
        // Reset rewinds the tween so Play(true) runs the new from/to pair forward from the start.
        rotationTween.Reset();
        rotationTween.Play(true);
    }

    void Qualifier(int classNum) { 
        // Only ever switches sprites on; it keeps the first character of each sprite name and
        // rebuilds it as that character plus "_qualifier_active", so the names must be non-empty.
        for (int i = 0; i <= classNum; i++) {
            qualifier_images[i].spriteName = qualifier_images[i].spriteName.Substring(0, 1) + "_qualifier_active";
        }
    }

    void Derby(bool active, int classNum) {
        // Rebuilds the sprite name from its first character plus "_derby" and the chosen status,
        // so one call can switch a track either on or off.
        string status = active ? "_active" : "_inactive";
        derby_images[classNum].spriteName = derby_images[classNum].spriteName.Substring(0, 1) + "_derby" + status;
    }

    void InitializeRacers() {
        // Previous pre-race data is cleared first, so the loop below registers exactly racersCount
        // entries.
        RaceInitializer.ClearPreRaceData();
        // Integer Random.Range excludes its upper bound, so the + 1 lets the player land in any
        // slot from 1 to racersCount.
        RaceInitializer.playerRacersIndex = Random.Range(1, RaceInitializer.racersCount + 1);
       
        int participated = SelectedHorse.GetIntData("raceParticipated");
        // Integer division raises the value by one every six races: 0 to 5 races give 3, 12 give
        // 5, and 18 or more are clamped to 6.
        int statPenalty = Mathf.Clamp(3 + participated / 6, 3, 6);
        int statHandValue = -3;
        // Shuffling decides which AI racers lose starter and leader points; this changes the
        // field's order for this instance and the next call.
        RandomizeArray(handicapped);
        // j counts AI racers only, so it indexes handicapped independently of the player's slot.
        int j = 0;
        HorseStats trainingStats = SelectedHorse.GetTrainingStats();
        HorseStats feedingStats = SelectedHorse.GetFeedingStats();
        HorseStats accessoriesStats = HorseStats.CombineStats(SelectedHorse.GetHorseEquipmentStats(), SelectedHorse.GetJockeyEquipmentStats());

        // Slots are 1-based to match playerRacersIndex.
        for (int i = 1; i <= RaceInitializer.racersCount; i++)
        {
            if (i == RaceInitializer.playerRacersIndex)
            {
                Dictionary<string, string> data = DQData.getUdata();
                // A missing key keeps the default "1".
                string jkt = "1";
                string clr = "1";
                // TryGetValue sets the out variable to null when the key is absent, so the default
                // has to be restored after the call.
                if (!data.TryGetValue("jockeyJacket", out jkt)) jkt = "1";
                if (!data.TryGetValue("jockeyColor", out clr)) clr = "1";
                
                // A path with no matching resource yields null through the as cast rather than an
                // exception.
                Texture horseTexture = Resources.Load("horse textures/" + SelectedHorse.data.skin) as Texture;
                Texture jockeyTexture = Resources.Load("jockey textures/jock" + jkt + "/" + clr) as Texture;
                RaceStats stats = new RaceStats(SelectedHorse.GetCombinedStats());

                RaceInitializer.AddPreRaceData(SelectedHorse.data.name, GameInitializer.playerName, horseTexture, jockeyTexture, stats, i);
            }
            else
            {
                // The integer Random.Range excludes its upper bound, so any remaining name can be
                // drawn.
                string aiName = aiNames[Random.Range(0, aiNames.Count)];
                aiNames.Remove(aiName);
                string aiPlayerName = string.Empty;
                // Random skin 1 to 14, jacket 1 to 13 and colour 1 to 10, since each upper bound
                // is excluded.
                Texture horseTexture = Resources.Load("horse textures/" + Random.Range(1, 15)) as Texture;
                Texture jockeyTexture = Resources.Load("jockey textures/jock" + Random.Range(1, 14) + "/" + Random.Range(1, 11)) as Texture;

                HorseStats aiBaseStats = new HorseStats(40);
                if (handicapped[j])
                {
                    // A handicapped racer loses 20 to 29 points each from starter and leader.
                    aiBaseStats.starter -= Random.Range(20, 30);
                    aiBaseStats.leader -= Random.Range(20, 30);
                }
                j++;

                // Each AI racer's training, feeding and equipment stats are built from the
                // player's matching stats and randomized with statHandValue, statPenalty and a
                // per-source value of 20, 10 or 30.
                HorseStats aiTrainStats = new HorseStats(trainingStats);
                aiTrainStats.Randomize(statHandValue, statPenalty, 20);
                HorseStats aiFeedStats = new HorseStats(feedingStats);
                aiFeedStats.Randomize(statHandValue, statPenalty, 10);
                HorseStats aiStats = new HorseStats(accessoriesStats);
                aiStats.Randomize(statHandValue, statPenalty, 30);

                // The four parts are summed in order: base, training, feeding, then accessories.
                HorseStats horseCombinedStats = HorseStats.CombineStats(aiBaseStats, aiTrainStats);
                horseCombinedStats = HorseStats.CombineStats(horseCombinedStats, aiFeedStats);
                horseCombinedStats = HorseStats.CombineStats(horseCombinedStats, aiStats);

                RaceInitializer.AddPreRaceData(aiName, aiPlayerName, horseTexture, jockeyTexture, new RaceStats(horseCombinedStats), i);
            }
        }
    }

    void LoadRace()
    {
        // Relies on CheckProgress having set sceneToLoad during Start.
        SceneLoader.LoadLevel(sceneToLoad);
    }

    void RandomizeArray(bool[] arr)
    {
        // Fisher-Yates shuffle: position i swaps with a random position from i to the end, itself
        // included, because the integer Random.Range excludes arr.Length.
        for (int i = 0; i < arr.Length; i++)
        {
            swap(arr, i, Random.Range(i, arr.Length));
        }
    }

    void swap(bool[] arr, int id1, int id2)
    {
        bool tmp = arr[id1];
        arr[id1] = arr[id2];
        arr[id2] = tmp;
    }
}
