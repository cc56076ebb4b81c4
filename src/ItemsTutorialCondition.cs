/*
 * Answers tutorial checks about owned equipment: each public method tells SetConditionResult
 * whether at least one purchased item of the named kinds exists. Horse items come from
 * DQData.getPurchasedData and jockey items from DQData.getJockeyPurchasedData. The keys must match
 * those used there, such as the plural "helmets".
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsTutorialCondition : TutorialCondition
{

    public void HasItems()
    {
        // The || stops at the first kind that has purchases, so later lookups are skipped.
        SetConditionResult(HasThisHorseItem("horseshoe") || HasThisHorseItem("saddle") || HasThisHorseItem("rein") || HasThisJockeyItem("helmets") || HasThisJockeyItem("boots") || HasThisJockeyItem("whip"));
    }

    public void HasHorseItems()
    {
        // Special items are not counted here.
        SetConditionResult(HasThisHorseItem("horseshoe") || HasThisHorseItem("saddle") || HasThisHorseItem("rein"));
    }

    public void HasJockeyItems()
    {
        SetConditionResult(HasThisJockeyItem("helmets") || HasThisJockeyItem("boots") || HasThisJockeyItem("whip"));
    }

    public void HasHorseShoe()
    {
        SetConditionResult(HasThisHorseItem("horseshoe"));
    }

    public void HasSaddle()
    {
        SetConditionResult(HasThisHorseItem("saddle"));
    }

    public void HasRein()
    {
        SetConditionResult(HasThisHorseItem("rein"));
    }

    public void HasHelmet()
    {
        SetConditionResult(HasThisJockeyItem("helmets"));
    }

    public void HasBoots()
    {
        SetConditionResult(HasThisJockeyItem("boots"));
    }

    public void HasWhip()
    {
        SetConditionResult(HasThisJockeyItem("whip"));
    }

    private bool HasThisHorseItem(string itemType)
    {
        List<Dictionary<string, string>> data = DQData.getPurchasedData(itemType);
        if (data.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool HasThisJockeyItem(string itemType)
    {
        // Jockey kinds go through a separate DQData method from horse kinds.
        List<Dictionary<string, string>> data = DQData.getJockeyPurchasedData(itemType);
        if (data.Count > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
