/*
 * Drives the hotspot status text for the object under the player. UpdateText shows the object's
 * name, or a "Use item with object" line when an inventory item is selected. With keyboard input
 * it also lists the key labels of the actions the object allows. ClearText empties the text and
 * hides its background.
 */
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;


namespace VELRALIX
{
    public class HotSpotsGUI : MonoBehaviour 
    {
        public GameObject hotspotText;
        public Image hotspotTextBackground;
        public GameObject actionText;
        
        /// <summary>
        /// Key labels that UpdateActionText writes for each allowed action.
        /// </summary>
        public string LookKey;
        public string TakeKey;
        public string OpenKey;
        public string UseKey;




        private static HotSpotsGUI _ii=null;
        /// <summary>
        /// Lazily found in the scene and cached; null if none exists.
        /// </summary>
        public static HotSpotsGUI ii
        {
            get
            {
                if(_ii==null)
                {
                    _ii = (HotSpotsGUI)FindObjectOfType(typeof(HotSpotsGUI));
                }
                return _ii;
            }
        }

        /// <summary>
        /// Property to store the text read on the status bar in-game (__mode__).
        /// This will form the object's name and other contextual information.
        /// </summary>
        public string HotspotText
        {
            // Fetches the Text component on every read and write.
            get { return hotspotText.GetComponent<Text>().text; }
            set { hotspotText.GetComponent<Text>().text = value; }
        }
	



        /// <summary>
        /// Updates the in-game (__mode__) text and shows action buttons
        /// </summary>
        /// <param name="obj"> The interactive object</param>
        public void UpdateText(InteractiveObject obj)
        {
            //Check if we have an inventory item selected
            if (Player.ii.SelectedInventoryObject && obj != null)
            {
                hotspotTextBackground.enabled=true;
          
                hotspotText.GetComponent<Text>().text = "Use " + Player.ii.SelectedInventoryObject.getName() + " with " + obj.Name;
            }
            else if (obj == null)
            {
                // A null object returns without touching the text, so any earlier text stays.
                return;
            }
            else
            {
                hotspotTextBackground.enabled=true;
                hotspotText.GetComponent<Text>().text = obj.Name;
                
                

            }
            // Action keys are listed only for keyboard input.
            if (Controls.ii.inputType == InputType.Keyboard)
            {
                UpdateActionText(obj.gameObject);
            }




        }
        /// <summary>
        /// Clears the in-game (__mode__) text and hides action buttons
        /// </summary>
        public void ClearText()
        {
                  
            // Runs only when text is present; the background is hidden only together with
            // clearing.
            if (hotspotText.GetComponent<Text>().text != string.Empty)
            {
                hotspotText.GetComponent<Text>().text = string.Empty;
                hotspotTextBackground.enabled=false;
            }


        }
        
        /// <summary>
        /// The object must carry an InteractiveObject. Labels are added in the order Use, Take,
        /// Look, Open, each followed by two spaces; with UseKey "E", LookKey "L" and only usable
        /// and examinable set, the text is "E  L  ".
        /// </summary>
        public void UpdateActionText(GameObject obj)
        {
            string validActions = string.Empty;
            InteractiveObject o = obj.GetComponent<InteractiveObject>();
            if (o.usable)
            {
                validActions = validActions + UseKey + "  ";
                
            }
                if (o.takeable)
                {
                    validActions = validActions + TakeKey + "  ";
                   
                }
                if (o.examinable)
                {
                    validActions = validActions + LookKey + "  ";

                }
                if (o.openable)
                {
                    validActions = validActions + OpenKey + "  ";

                }
                actionText.GetComponent<Text>().text = validActions;
         

          
            
        }
    }
}
