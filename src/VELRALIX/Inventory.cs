/*
 * Holds the player's inventory as a list of slots, each bound to a UI slot object, an item and its
 * sprite image. Items go into the first empty slot and are taken out by index. Selecting a slot
 * marks its item on the player and sets the game-state flag for a chosen inventory item. Only one
 * slot popup is raised at a time, and the coroutines show or hide the canvas, or only the slot
 * parents.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;


namespace VELRALIX
{

    public class Inventory : BaseBehaviour
    {
        private static Inventory _ii = null;

        /// <summary>
        /// Looked up once with FindObjectOfType and cached, so the first access needs an Inventory
        /// in the scene; if none exists it stays null and the lookup runs again on the next access.
        /// </summary>
        public static Inventory ii
        {
            get
            {
                if(_ii== null)
                {
                    _ii = (Inventory)FindObjectOfType(typeof(Inventory));
                   
                }
                return _ii;
            }
        }


        
        /// <summary>
        /// One inventory position; an item value of null is what marks the slot as empty.
        /// </summary>
        [Serializable]
        public class InventorySlot
        {

            /// <summary>
            /// The object that the slot-only show and hide coroutines switch on and off.
            /// </summary>
            public GameObject parent;

            /// <summary>
            /// The object that is raised for the popup and tinted when the slot is selected.
            /// </summary>
            public GameObject slotGameObject;


            public Item item;
            public Sprite itemSprite;
            public GameObject itemSpriteGO;


            public bool isPopupOpen;


            private GameObject inventoryActionPopUp;

            /// <summary>
            /// Needs item to be set first, because itemSprite is read from the item rather than
            /// from the sprite argument.
            /// </summary>
            public void SetSprite(Sprite sprite)
            {
                Image inventorySprite = itemSpriteGO.GetComponent<Image>();
                inventorySprite.enabled = true;
                inventorySprite.sprite = sprite;
                itemSprite = item.inventorySprite;
            }
            

            /// <summary>
            /// Only hides the Image; item and itemSprite keep their values, so emptying a slot also
            /// means clearing item.
            /// </summary>
            public void RemoveSprite()
            {
                Image inventorySprite = itemSpriteGO.GetComponent<Image>();
                inventorySprite.enabled = false;
            }

            /// <summary>
            /// Raises the slot to a local y of 40 as its popup state, but only when the actions
            /// popup is closed; otherwise the call changes nothing.
            /// </summary>
            public void OpenPopUp()
            {
    

                if (ActionsPopup.ii.IsOpen() == false)
                {
                    slotGameObject.transform.localPosition = new Vector2(slotGameObject.transform.localPosition.x, 40);
                    isPopupOpen = true;
                }



            }

            /// <summary>
            /// Puts the slot back at its local origin, which is the resting spot that OpenPopUp
            /// raises it from.
            /// </summary>
            public void ClosePopUp()
            {
                slotGameObject.transform.localPosition = Vector2.zero;
              
                isPopupOpen = false;
            }


            public bool isEmpty()
            {
                if (item != null)
                {
                    return false;
                }

                else
                {
                    return true;
                }
            }


            /// <summary>
            /// The inspector shows this label for each slot.
            /// </summary>
            public override string ToString()
            {
                if (item == null) return "Empty"; // Shows up in inspector

                return item.name + " (" + item.gameObject.name + ")" ?? "Empty";

            }
        }


        public List<InventorySlot> slots= new List<InventorySlot>();

        public Item tempItem;



        //Physics Stuff        
        public LayerMask inventoryLayer;

        //Reference to canvas and raycaster
        public Canvas inventoryCanvas;
        public CanvasGroup inventoryCanvasGroup;
        public GraphicRaycaster raycaster;

        public float animationFadeSpeed;
        public Canvas popoverCanvas;
        public Text PopoverText;
        private int selectedSlot;

        public Camera cam;


        public bool isVisible;

        private void Start()
        {
            
        }
      

        #region Inventory Methods
        /// <summary>
        /// Uses the first free slot, so with slots 0 and 2 filled and 1 empty the item goes to slot
        /// 1 and is told its index 1.
        /// </summary>
        public void AddItem(Item item)
        {
            //Search for an empty slot, if it finds one, assign the item to it
          
            int index = FindEmptySlot();
            if (index >= 0)
            {
                slots[index].item = item;
                slots[index].SetSprite(item.inventorySprite);

                //Send the slot number to the item so that we can access it quickly to enable/disable it
                item.SetInventorySlot(index);
            }

            //Otherwise, print a message on the screen
            else
            {
              // Reached when FindEmptySlot returns -1, meaning every slot holds an item or the
              // list is empty.
              Player.ii.Say("I can't carry any more objects!");
            }
        }

        /// <summary>
        /// Index must be within slots, or the list throws.
        /// </summary>
        public void RemoveItemAtIndex(int index)
        {
            slots[index].item = null;
            slots[index].RemoveSprite();
        }

        /// <summary>
        /// Scans in order and returns the lowest empty index, or -1 when none is free.
        /// </summary>
        public int FindEmptySlot()
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].isEmpty())
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A slot with no item is ignored, so no selection state changes for it.
        /// </summary>
        public void SelectSlot(int index)
        {
            if (slots[index].item != null)
            {
                slots[index].slotGameObject.GetComponent<Image>().color = Color.red;
                Item currentItem = slots[index].item;
                Player.ii.SelectedInventoryObject = currentItem;
                GameState.ii.INVENTORY_ITEM_SELECTED = true;
                // Remembered for GetSelectedSlot; DeSelectSlot does not reset it, so it keeps the
                // last selected index.
                this.selectedSlot = index;

            }
          
        }

        /// <summary>
        /// Undoes the tint, the player's selected object and the game-state flag set by SelectSlot,
        /// and only for a slot that holds an item.
        /// </summary>
        public void DeSelectSlot(int index)
        {
            if (slots[index].item != null)
            {
                slots[index].slotGameObject.GetComponent<Image>().color = Color.white;
                Player.ii.SelectedInventoryObject = null;
                GameState.ii.INVENTORY_ITEM_SELECTED = false;
            }
        }

        /// <summary>
        /// Toggles the popup: an open one is closed, and otherwise every slot is lowered first so
        /// only this slot ends up raised.
        /// </summary>
        public void OpenSlotPopUp(int index)
        {

            if (slots[index].item != null)
            {
                if (slots[index].isPopupOpen)
                {
                    slots[index].ClosePopUp();
                }

                else
                {
                    CloseAllPopUps();
                    slots[index].OpenPopUp();
                }
            }
        }

       

        /// <summary>
        /// Examines the InteractiveObject on the item's GameObject by making it the player's
        /// focused object and passing that to CharacterActions.Examine.
        /// </summary>
        public void ExamineItem(int index)
        {
            CloseAllPopUps();
            Player.ii.FocusedObject = slots[index].item.gameObject.GetComponent<InteractiveObject>();
            

            CharacterActions.Examine(Player.ii.FocusedObject);
        }



        /// <summary>
        /// Closes every popup and then selects the slot, which sets the selected-item flag for a
        /// later combination.
        /// </summary>
        public void CombineItem(int index)
        {
            CloseAllPopUps();
            SelectSlot(index);
        }


        #endregion
        private void CloseAllPopUps()
        {

            foreach (InventorySlot slot in slots)
            {
              slot.ClosePopUp();
            }

        }

        #region Accesors
        public int GetSelectedSlot()
        {
            return selectedSlot;
        }
        #endregion


        #region Coroutines
        /// <summary>
        /// Turns on the raycaster with the canvas so the slots accept clicks again, then waits
        /// briefly so callers can yield on it.
        /// </summary>
        public IEnumerator IShow() {

            raycaster.enabled = true;
            inventoryCanvas.enabled = true;
            isVisible = true;

            yield return new WaitForSeconds(0.01f);
      

        }
    

        /// <summary>
        /// Disables the raycaster together with the canvas, so hidden slots cannot receive clicks.
        /// </summary>
        public IEnumerator IHide()
        {
        
            raycaster.enabled = false;
            inventoryCanvas.enabled = false;
           
            isVisible = false;
            yield return new WaitForSeconds(0.01f);
        }

        /// <summary>
        /// Deactivates only the slot parents and leaves the canvas and raycaster as they were.
        /// </summary>
        public IEnumerator IHideInventorySlotsOnly() {

            foreach (InventorySlot slot in slots)
            {
                slot.parent.SetActive(false);
            }

            yield return new WaitForSeconds(0.01f);

        }


        public IEnumerator IShowInventorySlotsOnly()
        {

            foreach (InventorySlot slot in slots)
            {
                slot.parent.SetActive(true);
            }

            yield return new WaitForSeconds(0.01f);
        }

        /// <summary>
        /// Blends the group alpha from its current value toward aValue over about aTime seconds;
        /// with aTime 0.5 at 60 frames per second t grows by about 0.033 each frame, so roughly 30
        /// frames. The closing assignment sets aValue exactly, since the loop stops before t
        /// reaches 1.
        /// </summary>
        private IEnumerator FadeTo(bool Enabled, float aValue, float aTime)
        {
            float alpha = inventoryCanvasGroup.alpha;
            for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
            {
                float newColor = Mathf.Lerp(alpha, aValue, t);
                inventoryCanvasGroup.alpha = newColor;
                yield return null;
            }
            inventoryCanvasGroup.alpha = aValue;
          
        }
        #endregion
    }
}
