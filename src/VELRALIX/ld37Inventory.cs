/*
 * Drives the inventory panel, whose slots pair itemsText and itemButtons entries by index with the
 * objects in ld37.ii.SelectedObjects. Start hides every slot, and SortInventory redraws the panel
 * from that list. RemoveObj takes one object out of the list, subtracts its count, points and
 * review text from the "Game" quest properties, and redraws. It relocks the door whenever the
 * selection count is not exactly three.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELRALIX
{
    public class ld37Inventory : Vexe.Runtime.Types.BaseBehaviour
    {

        public Text[] itemsText;
        public Button[] itemButtons;

        /// <summary>
        /// Filled on first access to ii; if no instance is found it stays null and the scene is
        /// searched again on the next access.
        /// </summary>
        private static ld37Inventory _ii = null;
        public static ld37Inventory ii
        {
            get
            {
                if (_ii == null)
                {
                    _ii = FindObjectOfType(typeof(ld37Inventory)) as ld37Inventory;
                }
                return _ii;
            }
        }

        void Start()
        {
            Disable();
        }

        /// <summary>
        /// Turns on only the texts; buttons and their images keep whatever state they had.
        /// </summary>
        public void Enable()
        {
            foreach (Text t in itemsText)
            {
                t.enabled = true;
            }
            
        }

        /// <summary>
        /// Disabling both the Button and its Image makes a slot invisible as well as unclickable.
        /// </summary>
        public void Disable()
        {
            foreach (Text t in itemsText)
            {
                t.enabled = false;
            }
            
            foreach (Button b in itemButtons)
            {
                b.enabled = false;
                b.GetComponent<Image>().enabled = false;
            }
        }

        public void RemoveObj(int index)
        {
            itemsText[index].enabled = false;
            itemButtons[index].enabled = false;
            itemButtons[index].GetComponent<Image>().enabled = false;
            // The name is read before RemoveAt, because afterwards index points at the following
            // object.
            string name = ld37.ii.SelectedObjects[index].UniqueName;
            string desc = (string)QuestManager.ii.questList["ObjectsReviews"].Properties[name];
            int points = (int)QuestManager.ii.questList["ObjectsPoints"].Properties[name];
            QuestManager.ii.questList["Game"].Properties["SelectedObjects"] -= 1;
            QuestManager.ii.questList["Game"].Properties["Points"] -= points;
            // string.Replace drops every occurrence of desc, so "A B A" with desc "A" becomes " B
            // ".
            QuestManager.ii.questList["Game"].Properties["FinalReview"] = (QuestManager.ii.questList["Game"].Properties["FinalReview"]).ToString().Replace(desc, string.Empty);
            ld37.ii.SelectedObjects.RemoveAt(index);
            SortInventory();
            // Removing one of three leaves two, which is not 3, so the door is locked again.
            if (QuestManager.ii.questList["Game"].Properties["SelectedObjects"] != 3)
            {
                CutsceneController.ii.StartCoroutine(ld37.ii.door.GetComponent<Lockable>().Lock());
                ld37.ii.door.GetComponent<Openable>().OpenableState = OpenableStates.Locked;
            }
        }

        public void SortInventory()
        {
            Disable();

            // Assumes both arrays have at least as many slots as SelectedObjects, and shows the
            // object name rather than UniqueName.
            for (int i = 0; i < ld37.ii.SelectedObjects.Count;i++ )
            {
                itemsText[i].enabled = true;
                itemButtons[i].enabled = true;
                itemButtons[i].GetComponent<Image>().enabled = true;
                itemsText[i].text = ld37.ii.SelectedObjects[i].name;
            }

        }

    }
}
