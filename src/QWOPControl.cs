/*
 * One button in a ring of QWOP buttons under qwopController.theButtons, with its index taken from
 * its parent's name. A click while a game is running gives a speed boost if this is the
 * controller's end button. It then moves the highlight from this button to its neighbour: the next
 * index for left-handed play, the previous index otherwise, wrapping at either end.
 */
using UnityEngine;

public class QWOPControl : MonoBehaviour {
    public QWOPController qwopController;
    public int nextButton;

    int thisButton;

    void Start() {
        // The parent's name must parse as an integer; names are 1-based and the index is 0-based.
        thisButton = int.Parse(transform.parent.name) - 1;
    }

    void Update() {
    }

    void OnClick()
    {
        // Clicks count only between the controller's static start and end flags.
        if (QWOPController.gameStart && !QWOPController.gameEnded) {
            if (thisButton == qwopController.startIndex) { }
            else if (thisButton == qwopController.endIndex) { qwopController.SpeedBoost(); }

            int next = thisButton;
            // Example with four buttons: left-handed, button 3 passes to 0; right-handed, button 0
            // passes to 3.
            if (qwopController.isLeftHanded)
            {
                //NEXT
                next++;
                if (next > qwopController.theButtons.childCount - 1)
                {
                    next = 0;
                }
            }
            else
            {
                //NEXT
                next--;
                if (next < 0)
                {
                    next = qwopController.theButtons.childCount - 1;
                }
            }

            // Each button has "Active" and "Inactive" children, and exactly one of them is shown.
            Transform child = qwopController.theButtons.GetChild(thisButton);
            child.FindChild("Active").gameObject.SetActive(false);
            child.FindChild("Inactive").gameObject.SetActive(true);
            Transform nextChild = qwopController.theButtons.GetChild(next);
            nextChild.FindChild("Active").gameObject.SetActive(true);
            nextChild.FindChild("Inactive").gameObject.SetActive(false);
        }
    }
}
