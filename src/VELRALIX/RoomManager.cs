using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

using VELRALIX;

namespace VELRALIX
{
    /// <summary>
    /// Tracks the room the main camera shows, moves the cameras and actors between rooms, and hands
    /// the room's Grid to WalkableArea.
    /// </summary>
    public class RoomManager:BaseBehaviour
    {
	    [Comment(" Is the room where the main camera is at.")]
	    [Show]
        public  Room ActiveRoom;

	    [Comment("The Text component where the text will be drawn when using the Cinematic room")]
	    public Text CinematicRoomActorSpeechUI;
	    [Comment("The Text component where the text will be drawn when using the puzzle room")]
	    public Text PuzzleRoomActorSpeechUI;
	    [Comment("The Text component where the speech will be drawn when in a room tha hides actors or for an actor that doesn't have a Speech Text UI attached")]
	    public Text SharedSpeechUI;

        private static RoomManager _ii=null;
        public static RoomManager ii
        {
            get
            {
                if(_ii==null)
                {
                    _ii = (RoomManager)FindObjectOfType(typeof(RoomManager));
                }
                return _ii;
            }
        
        }
        void Start()
        {
                // The room is made cutscene owner before its load events run.
                GameState.ii.StartCutscene(ActiveRoom);
	            // On start, ActiveRoom is both the new and the previous room, so its particles are
	            // stopped and then played again.
	            StartCoroutine(ISetActiveRoom(ActiveRoom));
		            
        }

        public IEnumerator ISetActiveRoom(Room room, bool alignWithMainCamera=true)
        {
            // ActiveRoom must already be assigned, since the previous room is dereferenced below.
            Room previousRoom = ActiveRoom;
	        ActiveRoom = room;

            

            //There is an idea here of grouping particle systems to the room...
            if(previousRoom.GetComponentInChildren<ParticleSystem>())
            {
                // The old room is stopped before the new one plays, so Play wins when they are the
                // same room. Only the first ParticleSystem found in each room is affected.
                previousRoom.GetComponentInChildren<ParticleSystem>().Stop();
            }
            if(ActiveRoom.GetComponentInChildren<ParticleSystem>())
            {
                ActiveRoom.GetComponentInChildren<ParticleSystem>().Play();
            }
	        //Rounds the position of the cameras to no decimals
	        //in order to avoid position errors
	        Vector3 v3 = room.transform.position;
	        // For example, (10.6, -3.2, 0.4) becomes (11, -3, 0). Math.Round rounds halves to
	        // even, so 2.5 becomes 2 and 3.5 becomes 4.
	        v3.x = (int)Math.Round(v3.x, 0);
	        v3.y = (int)Math.Round(v3.y, 0);
	        v3.z = (int)Math.Round(v3.z, 0);
	        
	        // The room is moved to the rounded spot as well, so the room and the camera share the
	        // same whole-number position.
	        room.transform.position = v3;
	        Camera.main.transform.position = v3;
	        
	        if(alignWithMainCamera)
	        {
	        	// Callers pass false when they place the cutscene camera themselves.
	        	CutsceneCamera.ii.AlignWithMainCamera();
	        }

            //Get the grid of the actual room
	        Grid grid;
	        // The first Grid under the room becomes the walkable grid.
	        grid=ActiveRoom.GetComponentInChildren<Grid>();
            //Pass the Grid to the A* system
            WalkableArea.ii.SetGrid(grid);

            //Show or hide the ProtoNav inventory, depending on the Room defs
            if (!GameState.ii.CUTSCENE)
            {
                
                // Inventory visibility changes only outside cutscenes. These coroutines are
                // started but not awaited.
                if (room.HideInventory)
                {
                    StartCoroutine(Inventory.ii.IHide());
                }
                if (!room.HideInventory)
                {
                    StartCoroutine(Inventory.ii.IShow());
                }
            }

            // Enter and Exit events should run sequentialy in several situations:
            // Like setting the room for the first time, going through an exit
            yield return StartCoroutine(room.IExecuteOnLoadEventsOnce());
            yield return StartCoroutine(room.IExecute());
            yield return StartCoroutine(room.IExecuteOnLoadEvents());




        }
        
    	/// <summary>
    	/// Used to overwrite the "Align with Main Camera" behaviour.
        /// Useful for cutscenes that occur in fixed sets while keeping the main camera controls
    	/// </summary>
        public IEnumerator ISetActiveRoom(Room room, Vector3 cameraLocalPosition, float cameraOrtographicSize)
        {

            // Camera position and zoom come from the caller instead of being aligned with the main
            // camera.
            CutsceneCamera.ii.ZOOMING_TO=false;
            Room previousRoom = ActiveRoom;
	        ActiveRoom = room;

            

            //There is an idea here of grouping particle systems to the room...
            if(previousRoom.GetComponentInChildren<ParticleSystem>())
            {
                previousRoom.GetComponentInChildren<ParticleSystem>().Stop();
            }
            if(ActiveRoom.GetComponentInChildren<ParticleSystem>())
            {
                ActiveRoom.GetComponentInChildren<ParticleSystem>().Play();
            }
	        //Rounds the position of the cameras to no decimals
	        //in order to avoid position errors
	        Vector3 v3 = room.transform.position;
	        v3.x = (int)Math.Round(v3.x, 0);
	        v3.y = (int)Math.Round(v3.y, 0);
	        v3.z = (int)Math.Round(v3.z, 0);
	        
	        
	        //We use the current  room position to add the offsets
	        room.transform.position = v3;
	        Camera.main.transform.position = v3;
	        
	        //Set the camera zoom level, since we wont allign it with main camera
	        CutsceneCamera.ii.cam.orthographicSize = cameraOrtographicSize;
            
	        //Set the local position of the cutscene camera
	        CutsceneCamera.ii.gameObject.GetComponent<RectTransform>().localPosition = cameraLocalPosition;
	        
	        

            //Get the grid of the actual room
	        Grid grid;
	        grid=ActiveRoom.GetComponentInChildren<Grid>();
            //Pass the Grid to the A* system
            WalkableArea.ii.SetGrid(grid);

            //Show or hide the ProtoNav inventory, depending on the Room defs
            if (!GameState.ii.CUTSCENE)
            {
                
                if (room.HideInventory)
                {
                    StartCoroutine(Inventory.ii.IHide());
                }
                if (!room.HideInventory)
                {
                    StartCoroutine(Inventory.ii.IShow());
                }
            }
            yield return StartCoroutine(room.IExecuteOnLoadEventsOnce());
            yield return StartCoroutine(room.IExecute());
            yield return StartCoroutine(room.IExecuteOnLoadEvents());



        }
        
        public void MoveActorToActiveRoom(Actor actor, Exit exit, Vector2 offset)
        {
          	// A missing exit only logs a warning; the actor is left where it was.
          	if (exit == null) 
			{
        		Debug.LogWarning("No Exit defined in MoveActorToActiveView...Aborting!");
        		return;
        	}
        	
        	// The actor is placed at the exit's sweet spot plus the offset, cast with z set to 0.
        	actor.transform.position = exit.interactiveObject.SweetSpot;
            actor.transform.position+=(Vector3)offset;
	        
	        
	        //Removes the actor from the list, if in an active room
          if (actor.room !=null && actor.room.ActorsInRoom.Contains(actor))
	         {actor.room.ActorsInRoom.Remove(actor);}


	        actor.room = ActiveRoom;
	        ActiveRoom.ActorsInRoom.Add(actor);
	
	       
	       //if we're moving the player, must update all children
	       if(actor==Player.ii)
	       {
	       		Debug.Log("Updating player children room");
				// Objects carried under the player follow it into the new room.
				Player.ii.UpdateChildrenRoom();
				

	       }

	       //If we are moving to a room where we should disable movement, meaning,
	       //we are in a Cinematic room like a door or a window, we should disable all the player
	       //sprites, so we don't see its head of whatever.
	       if(ActiveRoom.DisableMovement)
	       {
				// Sprites are hidden in DisableMovement rooms and shown again in any other room.
				actor.RenderSprites(false);

	       }
	       if(!ActiveRoom.DisableMovement)
	       {
				actor.RenderSprites(true);

	       }
		}
		
		/// <summary>
		/// Gets the relative screen coordinates on a given room
		/// These are used, for example, when activating sound areas on a specific room (i.e: fans or lights)
		/// </summary>
		/// <returns>
		/// The relative coordinates.
		/// </returns>
		/// <param name='room'>
		/// Room to find the coordinates from
		/// </param>
		/// <param name='x'>
		/// Horizontal position
		/// </param>
		/// <param name='y'>
		/// Vertical Position
		/// </param>
		public Vector2 GetRelativeCoordinates(Room room, float x, float y)
		{
			// x and y are fractions from the image's left and bottom edges, measured around the
			// room's position. A room at (0,0) with a 20×10 image gives x=0.25, y=0.5 → (-5, 0).
			// Values outside 0–1 fall outside the image.
			Vector2 pos = room.transform.position;
			
			 float left= pos.x - room.Image.bounds.extents.x;
		    float newX = left + (room.Image.bounds.size.x * x);
		    
		    float bottom= pos.y - room.Image.bounds.extents.y;
		    float newY = bottom + (room.Image.bounds.size.y * y);
		    
		    Vector2 v2 = new Vector2(newX,newY);
		    return v2;
		}
    }
}
