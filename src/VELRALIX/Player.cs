using UnityEngine;
using Vexe.Runtime.Types;


namespace VELRALIX
{
    /// <summary>
    /// Player class extends actor to hold all the actions that the player can perform.
    /// It contains behaviour for the movement and inventory interactions. To perform actions with objects
    /// it uses the Animate interface implemented in the Actor parent class.
    /// Animations are __prefixed__ by <b><i>action_type</b></i>; i.e <b>Take_</b>SoupShelf---___(in our
    /// case, 2 animations, one for each shelf state)___.
    /// As whell as the animations, there are Inventory specific sprites for the items the player pickup.
    /// This are __suffixed__ by <b><i>_Inventory</b></i>.
    /// </summary>
    [DefineCategory("Animation")]
    [ExecuteInEditMode]
    public class Player : Actor
    {
	    [Category("ActorState")]
	    public InteractiveObject FocusedObject;
	    [Category("ActorState")]
	    public Item SelectedInventoryObject;
        private static Player _ii=null;
        public static Player ii
        {
            get
            {
                if(_ii==null)
                {
                    _ii = (Player)FindObjectOfType(typeof(Player));
                }
                return _ii;
            }
        
        }




        /// <summary>
        /// Default state is facing right, not on a hotspot and not talking. Flip toggles
        /// FACINGRIGHT and mirrors the scale, so this must match how the sprite starts out.
        /// </summary>
        void Awake()
        {
            FACINGRIGHT = true;
            ONHOSTSPOT=false;
            TALKING = false;
        }
        
        public void UpdateChildrenRoom ()
        {
	        // GetComponentsInChildren also returns components on the player object itself. Every
	        // BaseObject found is given the player's current room.
	        BaseObject[] childObjects = gameObject.GetComponentsInChildren<BaseObject>();
	        foreach(BaseObject obj in childObjects)
	        {
		        obj.room = room;
	        }
        }






    }
}
