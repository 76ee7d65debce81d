/*
 * Lets an interactive object be picked up into the inventory and then used on other objects.
 * ExecuteAction chooses the path from Taken. Before the item is taken, ITake waits for the actor
 * and the game to be idle, runs the before-take events, adds the item to the inventory and runs
 * the after-take events. Once it is taken, ICombine matches the player's focused object against
 * ItemsToCombine and applies that entry's events, removal and hide/show settings. IMoveBeforeUse
 * walks the actor to the sweet spot for whichever path applies.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Vexe.Runtime.Types;
using VELRALIX;

namespace VELRALIX
{
	[DefineCategory("Status", new string[]{"Events"})]
    [Serializable]
	public class Item : Actions 
	{
        // Read by ICombine: This removes the selected inventory slot, Both also deactivates the
        // target's GameObject, Other only switches the target to Hidden, and None leaves both as
        // they are.
        public enum DestroyAfterCombine
        {
            None,
            This,
            Other,
            Both
        }
        // Read by HideOrShowAfterCombine: This is the item's own interactive object, Other the
        // combine target, Both both of them, and Select the hideItemsAfterCombine list.
        public enum HideAfterCombine
        {
            None,
            This,
            Other,
            Both,
            Select
        }

        // Same choices as HideAfterCombine, but the chosen objects are switched to Interactive,
        // and Select uses unhideItemsAfterCombine.
        public enum UnHideAfterCombine
        {
            None,
            This,
            Other,
            Both,
            Select
        }


        // One combination rule: the object this item can be used on, plus what happens during and
        // after that use.
        [System.Serializable]
        public class TargetItems
        {
            public InteractiveObject TargetObject;
            [Serialize]
            [Show]
            [Comment("Events to execute when combined with this object", true)]
            [Display(Seq.eleven)]
            public List<Script> onCombineEvents;

            [Comment("Events to execute after combining with this object", true)]
            public List<Script> afterCombineEvents;

            [Comment("TODO", true)]
            public DestroyAfterCombine destroyAfterCombine;

            [Comment("Optially hide items after combination. Use Select to use a list ", true)]
            public HideAfterCombine hideAfterCombine;

            [Comment("Optially unhide items after combination. Use Select to use a list ", true)]
            public UnHideAfterCombine unHideAfterCombine;

            [Comment("Select objects to hide after the combine action", true)]
            [VisibleWhen("selectItemsToHide")]
            public List<InteractiveObject> hideItemsAfterCombine;

            [Comment("Select objects to show after the combine action", true)]
            [VisibleWhen("selectItemsToUnhide")]
            public List<InteractiveObject> unhideItemsAfterCombine;

            /// <summary>
            /// VisibleWhen on hideItemsAfterCombine names this method by string, so renaming it
            /// means updating that attribute too; the pairing for the unhide list works the same
            /// way.
            /// </summary>
            public bool selectItemsToHide()
            {
                if(this.hideAfterCombine == HideAfterCombine.Select)
                {
                    return true;
                }
                return false;
            }

            public bool selectItemsToUnhide()
            {
                if (this.unHideAfterCombine == UnHideAfterCombine.Select)
                {
                    return true;
                }
                return false;
            }
            
        }
        public bool isTakeable;       
        // Searched in order by ICombine; only the first entry whose TargetObject is the focused
        // object is applied.
        public List<TargetItems> ItemsToCombine = new List<TargetItems>();
        // Set to true by ITake once the item is in the inventory; it switches ExecuteAction from
        // taking to combining and changes IMoveBeforeUse's destination.
        public bool Taken{ get; set; }

        [Hide]
        [SerializeField]private bool inInventory;
        [Hide]
        [SerializeField]private int inventorySlot;

        Actor takingActor;
        public Sprite inventorySprite;

        [Display(Seq.eleven)]
        [Show]
        [Serialize]
        [Comment("Events to execute when taking the object",true)]
        public List<Script> beforeTakeEvents;
        [Comment("Events to execute when taking the object", true)]
        [Serialize]
        [Display(Seq.eleven)]
        [Show]
        public List<Script> afterTakeEvents;
        [Comment("Use this to override defaults when using the object in a non-combinable object",true)]
        public string unusableSpeech;
        [Comment("Check this to use the defaults when trying to combine to a non-combinable object", true)]
        public bool useRandomUnusableDefaults;
        InteractiveObject m_IObject;

        // Marks this module as the Take action and caches the InteractiveObject used for posting
        // events and for getName.
        void Awake()
        {
            ActionID = ActorActions.Take;
            m_IObject= GetComponent<InteractiveObject>();
        }

		public override IEnumerator ExecuteAction()
		{
            // Refreshed on every run so the take event scripts receive the current BaseObject as
            // their caller.
            callerBaseObject = GetComponent<BaseObject>();
			if(Taken)
            {
                yield return StartCoroutine(ICombine());
            }
            else
            {
                yield return StartCoroutine(ITake(this.Actor));
            }
            yield return new WaitForSeconds(.1f);
		}

        IEnumerator ITake(Actor actor)
        {
            // Polls every 0.1 seconds until the actor stops walking and the game is no longer
            // busy.
            while(actor.WALKING || GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }
            yield return StartCoroutine(IExecuteBeforeTakeEvents());
            // Checked again because the before-take events have just run; the item enters the
            // inventory only once the actor and the game are idle.
            while (actor.WALKING || GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }
            // The item is in the inventory and Taken is set before the after-take events run, so
            // those scripts see the item as taken.
            AddToInventory();
            m_IObject.PostEvent(ActorActions.Take);
            Taken = true;
            yield return StartCoroutine(IExecuteAfterTakeEvents());
            
            while (actor.TALKING || GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }
            // After talking and busy states clear, the cutscene flag is dropped unless an examine
            // zoom or close-up is still showing.
            if (!GameState.ii.EXAMINE_ZOOM && !GameState.ii.CLOSE_UP)
                GameState.ii.CUTSCENE = false;
        }

        public IEnumerator ICombine()
        {
            // Does nothing, not even deselecting, unless the player has both a focused object and
            // a selected inventory object.
            if (Player.ii.FocusedObject && Player.ii.SelectedInventoryObject)
            {
                foreach (TargetItems combinable in ItemsToCombine)
                {
                    if (Player.ii.FocusedObject == combinable.TargetObject)
                    {
                        // Captured before the events run, so the steps below act on this object
                        // even if the events change the player's focus.
                        InteractiveObject targetObj = Player.ii.FocusedObject;
                        m_IObject.PostEvent(ActorActions.Combine);
                        
                        yield return StartCoroutine(IExecuteCombineEvents(combinable.onCombineEvents));
                        // The selected slot is read after the on-combine events finish, so the
                        // slot removed below is whichever one is selected at that point.
                        int slotIndex = Inventory.ii.GetSelectedSlot();
                        Inventory.ii.DeSelectSlot(slotIndex);
                        if (combinable.destroyAfterCombine == DestroyAfterCombine.This)
                        {
                            Inventory.ii.RemoveItemAtIndex(slotIndex);
                        }
                        else if (combinable.destroyAfterCombine == DestroyAfterCombine.Both)
                        {
                            Inventory.ii.RemoveItemAtIndex(slotIndex);
                            targetObj.gameObject.SetActive(false);
                        }
                        else if(combinable.destroyAfterCombine == DestroyAfterCombine.Other)
                        {
                            targetObj.SwitchState(ObjectStates.Hidden);
                        }
                        // Hiding and showing run after any removal, and the after-combine events
                        // run last.
                        HideOrShowAfterCombine(interactiveObject, targetObj, combinable);

                        yield return StartCoroutine(IExecuteCombineEvents(combinable.afterCombineEvents));
                        // Stops after the first matching rule, so later entries with the same
                        // target are never applied.
                        yield break;
                    }
                }
                // No rule matched the focused object: the player says a default line when
                // useRandomUnusableDefaults is set or unusableSpeech is empty, otherwise
                // unusableSpeech, and then the selection is cleared.
                if (useRandomUnusableDefaults || unusableSpeech == string.Empty)
                {

                    yield return StartCoroutine(Player.ii.ISay(Defaults.ii.GetUnUsableDefaults(), string.Empty));
                }
                else
                {
                    yield return StartCoroutine(Player.ii.ISay(unusableSpeech, string.Empty));
                    
                }
                Inventory.ii.DeSelectSlot(Inventory.ii.GetSelectedSlot());
                yield return new WaitForSeconds(0.1f);
            }
        }


        // Runs the before-take scripts one after another, each finishing before the next starts;
        // null and disabled entries are skipped, and each gets this action and callerBaseObject as
        // its caller.
        public IEnumerator IExecuteBeforeTakeEvents()
        {
            if (beforeTakeEvents.Count > 0)
            {
                foreach (Script _event in beforeTakeEvents)
                {
                    if (_event == null)
                    {
                        continue;
                    }
                    if (_event.Disable)
                    {
                        continue;
                    }
                    _event.callerAction = this;
                    _event.callerBaseObject = callerBaseObject;
                    yield return StartCoroutine(_event.IExecute());
                }
            }
           
        }

        // Same sequence as the before-take list, for scripts that run once the item is in the
        // inventory.
        public IEnumerator IExecuteAfterTakeEvents()
        {
            if (afterTakeEvents.Count > 0)
            {
                foreach (Script _event in afterTakeEvents)
                {
                    if (_event == null)
                    {
                        continue;
                    }
                    if (_event.Disable)
                    {
                        continue;
                    }
                    _event.callerAction = this;
                    _event.callerBaseObject = callerBaseObject;
                    yield return StartCoroutine(_event.IExecute());
                }
            }
          
        }

        // Runs the given combine list in order like the take lists, but sets only callerAction,
        // not callerBaseObject.
        public IEnumerator IExecuteCombineEvents(List<Script> _onCombineEvents)
        {
            if (_onCombineEvents.Count > 0)
            {
                foreach (Script _event in _onCombineEvents)
                {
                    if (_event == null)
                    {
                        continue;
                    }
                    if (_event.Disable)
                    {
                        continue;
                    }
                    _event.callerAction = this;
                    yield return StartCoroutine(_event.IExecute());
                }
            }
        }

        public override IEnumerator IMoveBeforeUse()
        {
            Debug.Log("Moving!");

            if (!RoomManager.ii.ActiveRoom.IsWalkable)
            {
                yield break;
            }
            Vector3 _sweetSpot;

            // Before taking, the actor walks to this item's sweet spot; when combining, it walks
            // to the focused target's. The z component is dropped when the point is passed to
            // MoveTo.
            if (Taken == false)
            {
                _sweetSpot = (Vector3)interactiveObject.SweetSpot;
            }
            else
            {
                _sweetSpot = (Vector3)Player.ii.FocusedObject.SweetSpot;
            }
            yield return StartCoroutine(this.Actor.MoveTo((Vector2)_sweetSpot,this.Actor.WalkSpeed));
        }

        public string getName()
        {
            return m_IObject.getName();
        }


        #region Inventory
        public bool IsInInventory()
        {
            return inInventory;
        }

        // Returns 0 both for slot 0 and when the item isn't in the inventory; use IsInInventory to
        // tell them apart.
        public int GetInventorySlot()
        {
            if (!IsInInventory())
            {
                return 0;
            }
            return inventorySlot;
        }

        public void SetInventorySlot(int slot)
        {
            inventorySlot = slot;
        }
        #endregion

        // Moves the item to the position of the GameObject tagged TemporalTrash, which must exist
        // in the scene, before registering it with the inventory.
        public void AddToInventory()
        {
            this.transform.position = GameObject.FindGameObjectWithTag("TemporalTrash").transform.position;
            Inventory.ii.AddItem(this);
            inInventory = true;
        }

        // Starts ITake with the given actor and returns at once; the take finishes over later
        // frames.
        public void Take(Actor _actor)
        {
            StartCoroutine(ITake(_actor));
        }

        // Hide rules are applied first and unhide rules second, so an object named by both ends up
        // Interactive. Example: hide Both with unhide This leaves the source Interactive and the
        // target Hidden.
        public void HideOrShowAfterCombine(InteractiveObject source, InteractiveObject target, TargetItems targetItem)
        {
            if(targetItem.hideAfterCombine == HideAfterCombine.This)
            {
                source.SwitchState(ObjectStates.Hidden);
            }
            else if(targetItem.hideAfterCombine == HideAfterCombine.Other)
            {
                target.SwitchState(ObjectStates.Hidden);
            }
            else if (targetItem.hideAfterCombine == HideAfterCombine.Both)
            {
                source.SwitchState(ObjectStates.Hidden);
                target.SwitchState(ObjectStates.Hidden);
            }
            else if (targetItem.hideAfterCombine == HideAfterCombine.Select)
            {
                if(targetItem.hideItemsAfterCombine.Count != 0)
                {
                    foreach(InteractiveObject io in targetItem.hideItemsAfterCombine)
                    {
                        io.SwitchState(ObjectStates.Hidden);
                    }
                }
            }
            if (targetItem.unHideAfterCombine == UnHideAfterCombine.This)
            {
                source.SwitchState(ObjectStates.Interactive);
            }
            else if (targetItem.unHideAfterCombine == UnHideAfterCombine.Other)
            {
                target.SwitchState(ObjectStates.Interactive);
            }
            else if (targetItem.unHideAfterCombine == UnHideAfterCombine.Both)
            {
                source.SwitchState(ObjectStates.Interactive);
                target.SwitchState(ObjectStates.Interactive);
            }
            else if (targetItem.unHideAfterCombine == UnHideAfterCombine.Select)
            {
                Debug.Log("Hiding or Showing");
                if (targetItem.unhideItemsAfterCombine.Count != 0)
                {
                    Debug.Log("Hiding or Showing");
                    foreach (InteractiveObject io in targetItem.unhideItemsAfterCombine)
                    {
                        io.SwitchState(ObjectStates.Interactive);
                    }
                }
            }
        }
	}
}
