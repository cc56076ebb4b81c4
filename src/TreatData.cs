/*
 * Holds one treat entry: its type, name, id and quantity, plus sprite and transform references.
 */
using UnityEngine;


[System.Serializable]
public class TreatData {
    public enum TreatType
    {
        none,
        apples,
        sugarCubes,
        muffins,
        hay,
        carrot,
        turnip,
        lettuce,
        watermelon,
        peach,
        pumpkin,
        texturedGrainMix,
        horseWafers,
        texturedSweetFeeds,
        miniPellets,
        pellets,
        energyShot
    };

    [HideInInspector]
    public UISprite image;

    public Transform transform;

    public string name;

    public int id;

    public int quantity;

    public TreatType treatType;

    public TreatData()
    {

    }

    /// <summary>
    /// Resets the values to none, zero and null, but keeps the image and transform references.
    /// </summary>
    public void ResetData()
    {
        name = null;
        id = 0;
        quantity = 0;
        treatType = TreatData.TreatType.none;
    }

	
}
