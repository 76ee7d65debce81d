/*
 * Treats a GameObject as a playable room that is registered under its name in the shared Defaults
 * room table. It tracks the objects and actors currently inside it and runs three script lists:
 * events on demand, events on every load, and events removed after their first run. Whether the
 * room can be walked is decided by a Grid child; without one, movement is turned off at Awake.
 * Text commands are passed to a new GameEventParser, either awaited or not.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Collections;
using System.Linq;

namespace VELRALIX
{
    [System.Serializable]
    public class Room : Actions
    {
        /// <summary>
        /// Any change to the name in the inspector calls UpdateDefaults with the new value, which
        /// registers the room again under that name.
        /// </summary>
        [OnChanged(Call = "UpdateDefaults")]
        public string roomName;

        [Comment("It shows all Objects on this room (Hierarchical).", applyGui: true)]
        [Button("CleanObjectsInRoom", "Clear")]
        public List<BaseObject> objectsInRoom;


        [Comment("If true, The inventory will always be hidden for this room.", true)]
        public bool HideInventory;

        [Comment("If true, the actors will be hidden and no movement will be allowed. A special textbox on the middle of the screen appears to handle all the dialogs.", true)]
        public bool DisableMovement;


        [Comment("This will override the UI asignation for puzzle rooms and cvinematics, and will keep usimng the actors UI. Use with careful", true)]
        public bool ignoreTextUI;


        [Comment("Events to execute at demand", true)]
        public List<Script> roomEvents;

        /// <summary>
        /// Played by IExecuteOnLoadEvents each time the room is loaded.
        /// </summary>
        [Comment("Events  to execute when loading the room", true)]
        [Display(Seq.Eleven)]
        [Show]
        [Serialize]
        public List<Script> OnLoadEvents;

        /// <summary>
        /// IExecuteOnLoadEventsOnce empties this list before it runs the scripts, so they do not
        /// run on a later load.
        /// </summary>
        [Comment("Events  to execute Once when loading the room. They will be deleted after execution", true)]
        [Display(Seq.Eleven)]
        [Serialize]
        [Show]
        public List<Script> OnLoadEventsOnce;


        [Display(Seq.FourColumns)]
        public List<Actor> ActorsInRoom;


        /// <summary>
        /// Called from the inspector button drawn next to objectsInRoom.
        /// </summary>
        public void CleanObjectsInRoom()
        {
            objectsInRoom.Clear();
        }

        /// <summary>
        /// Keeps the table one-to-one: any old keys that point at this room are dropped, then any
        /// other room under the new name is dropped, then this room is added. Renaming from "Hall"
        /// to "Cellar" removes "Hall" and replaces whatever was stored under "Cellar". Keys are
        /// copied to a list first because the dictionary cannot be changed while it is being
        /// enumerated.
        /// </summary>
        public void UpdateDefaults(string roomName)
        {
            if (Defaults.ii.Rooms.ContainsValue(this))
            {
                foreach (string key in Defaults.ii.Rooms.Keys.ToList())
                {
                    if (Defaults.ii.Rooms[key] == this)
                    {
                        Defaults.ii.Rooms.Remove(key);
                    }
                }

               
            }

            if(Defaults.ii.Rooms.ContainsKey(roomName))
            {
                Defaults.ii.Rooms.Remove(roomName);
            }

            Defaults.ii.Rooms.Add(roomName, this);
        }

        /// <summary>
        /// Needs a SpriteRenderer on the same GameObject, or GetComponent returns null and reading
        /// the sprite throws.
        /// </summary>
        public Sprite Image
        {
            get
            {
                Sprite sprite = GetComponent<SpriteRenderer>().sprite;
                return sprite;

            }
        }

        /// <summary>
        /// Both lists are emptied at start, so the contents are rebuilt at runtime through the Add
        /// and Remove methods below.
        /// </summary>
        public void Awake()
        {
            objectsInRoom.Clear();
            ActorsInRoom.Clear();
            ActionID = ActorActions.Room;

            // A room with no Grid child cannot be walked, so movement is switched off for it.
            if (gameObject.GetComponentInChildren<Grid>() == null)
            {
                DisableMovement = true;
            }
        }

        /// <summary>
        /// Creates a "Walkable Area" child with a PolygonCollider2D and a Grid when none exists, so
        /// a new room can be walked at once, and then registers the room under its GameObject name.
        /// </summary>
        public void Reset()
        {

            if (gameObject.GetComponentInChildren<Grid>() == null)
            {
                roomName = gameObject.name;
                GameObject walkableArea = new GameObject();
                walkableArea.transform.parent = transform;
                walkableArea.transform.localPosition = Vector3.zero;
                walkableArea.name = "Walkable Area";
                walkableArea.AddComponent<PolygonCollider2D>();
                walkableArea.AddComponent<Grid>();
            }

            #region CosmeticHacks
            if(gameObject.GetComponent<SpriteRenderer>())
            {
                gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "BackGround";
            }
            #endregion
            roomName = gameObject.name;
            UpdateDefaults(roomName);

        }


        /// <summary>
        /// Does nothing but log a message.
        /// </summary>
        public void Load()
        {
            Debug.Log("Deprecated, use Roomanager.SetActive Insted");
        }
        public void UnLoad()
        {
            
        }

        /// <summary>
        /// Returns null for a room without a Grid child; otherwise returns the first Grid found
        /// among its children.
        /// </summary>
        public Grid FindWalkableArea()
        {
            

            if (!IsWalkable)
                return null;


            Grid walkableArea = GetComponentInChildren<Grid>();
            return walkableArea;
        }

        public bool IsWalkable
        {
            get
            {
                if (GetComponentInChildren<Grid>() != null)
                {
                    return true;
                }

                return false;
            }
        }


        /// <summary>
        /// Runs the on-demand scripts one at a time, each finishing before the next begins; null
        /// and disabled entries are skipped, and each script is given this room as its caller.
        /// </summary>
        public override IEnumerator ExecuteAction()
        {
            if (roomEvents != null && roomEvents.Count > 0)
            {
                
                    foreach (GameEvent e in roomEvents)
                    {
                        if(e!=null && e.Disable == false)
                        {
                            e.callerAction = this;
                            yield return StartCoroutine(e.IExecute());
                        }
                        
                    }
      
            }

            yield return new WaitForSeconds(0.01f);
        }


        /// <summary>
        /// Before the normal load scripts it checks two game-specific cases: the final room
        /// finishes the game when the "Game" quest's SelectedObjects property is 3, and the
        /// ending-screen room turns on its canvas and turns off camera_effect4.
        /// </summary>
        public IEnumerator IExecuteOnLoadEvents()
        {

            if(QuestManager.ii.questList["Game"].Properties["SelectedObjects"] ==3 && this == ld37.ii.FinalRoom)
            {
                ld37.ii.FinishGame();
            }

            if(this == ld37.ii.EndingScreenRoom)
            {
                ld37.ii.endingScreenCanvas.enabled = true;
                ld37.ii.camera_effect4.enabled = false;
            }

            if (OnLoadEvents != null && OnLoadEvents.Count > 0)
            {

                        foreach (GameEvent e in OnLoadEvents) 
                        {
                            if (e != null && e.Disable == false)
                            {
                                e.callerAction = this;
                                yield return StartCoroutine(e.IExecute());
                            }

            }

            }

            yield return new WaitForSeconds(0.01f);
        }



        /// <summary>
        /// Works from a copy so the stored list can be cleared before any script runs; the events
        /// are then gone even if a script stops the coroutine or loads another room.
        /// </summary>
        public IEnumerator IExecuteOnLoadEventsOnce()
        {

           List<Script> OnLoadEventsOnceCopy = new List<Script>(OnLoadEventsOnce);

            if (OnLoadEventsOnce != null && OnLoadEventsOnce.Count > 0)
            {
                    OnLoadEventsOnce.Clear();
                        foreach (Script e in OnLoadEventsOnceCopy)
                        {
                            if (e != null && e.Disable == false)
                            {
                                e.callerAction = this;
                                yield return StartCoroutine(e.IExecute());
                            }

                }
            }

                yield return new WaitForSeconds(0.01f);
        }


        /// <summary>
        /// Returns the first Exit found on this room or its children, or null when there is none;
        /// no Exit is created here.
        /// </summary>
        public Exit GetAnyExitOrNew()
        {
            Exit e;
            if(GetComponentInChildren<Exit>() != null)
            {
                e = GetComponentInChildren<Exit>();
            }

            else
            {
                e = null;
            }
            return e;
        }

        public void AddObjectToRoom(BaseObject obj)
        {
            objectsInRoom.Add(obj);
        }

        public void RemoveObjectFromRoom(BaseObject obj)
        {
            objectsInRoom.Remove(obj);
        }

        public void AddActorToRoom(Actor actor)
        {
            ActorsInRoom.Add(actor);
        }

        public void RemoveActorFromRoom(Actor actor)
        {
            ActorsInRoom.Remove(actor);
        }
        
        /// <summary>
        /// Starts the parser without waiting for it, so the caller continues while the command
        /// runs; IExecuteCommand is the version to yield on when the order of steps matters.
        /// </summary>
        public void ExecuteCommand(string message)
        {
            GameEventParser parser = new GameEventParser();
            StartCoroutine(parser.IParseGameEvent(message, false));
        }

        public IEnumerator IExecuteCommand(string message)
        {
            GameEventParser parser = new GameEventParser();
            yield return StartCoroutine(parser.IParseGameEvent(message, false));
        }

    }
}
