/*
 * Game event that teleports an actor, the player if none is set, into a room and updates room
 * bookkeeping. The landing point is chosen in priority order: the target's sweet spot, else the
 * sweet spot of the first Exit found under the room, else the room's own position. The actor is
 * removed from its previous room's list before being added to the new one.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class MoveActorToRoom : GameEvent
	{	
		[Comment("Moves an actor to the objects sweetspot. If no actor specified, moves the player. \n" ,true)]
		public Actor actor;
		[Comment("The Room where the actor should move.", true)]
		public Room room;
		[Comment("The  BaseObject which has the sweetspot where the actor will land.", true)]
		public BaseObject target;

		private Exit exit;
		private Vector2 targetPosition;
		public MoveActorToRoom()
		{

		}

		public override IEnumerator IExecute()
		{
			//Validations
			if(actor == null)
			{
				actor = Player.ii;
			}

			if(target == null)
			{
				//try to find an exit.
				if(room.GetComponentInChildren<Exit>() != null)
				{
					exit = room.GetComponentInChildren<Exit>();
					targetPosition = exit.interactiveObject.SweetSpot;
				}
				else
				{
					targetPosition = room.transform.position;
				}

                
            }
            else
            {
                targetPosition = target.SweetSpot;
            }

			actor.transform.position = targetPosition;
			// The Contains check means removal is only requested for an actor that the old room
			// still lists.
			if(actor.room != null)
			{
				if(actor.room.ActorsInRoom.Contains(actor))
				{
					actor.room.RemoveActorFromRoom(actor);
				}
			}
			
			actor.room = room;
			room.AddActorToRoom(actor);
			// Only the player also refreshes the room of its child objects.
			if(actor == Player.ii)
			{
				Debug.Log("Updating player children room");
				Player.ii.UpdateChildrenRoom();
			}

			isDone = true;
			yield return new WaitForSeconds(0.01f);
		}
	}
}
