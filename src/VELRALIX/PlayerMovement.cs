using UnityEngine;
using UnityEngine.UI;
using VELRALIX;

namespace VELRALIX
{
    /// <summary>
    /// Moves the player horizontally by the value given to SetMovement. With keyboard input, it
    /// also checks for walls and hotspots by raycast every frame.
    /// </summary>
    public class PlayerMovement : MonoBehaviour
    {
        public GameObject player;
        public BoxCollider2D boxCollider;
	    public GameObject playerSpeechParent;
        private float movement;
        private Vector2 velocity;
        private Vector3 flipScale;
	    
	    
        private static PlayerMovement _ii=null;
        public static PlayerMovement ii
        {
            get
            {
                if(_ii==null)
                {
                    _ii = (PlayerMovement)FindObjectOfType(typeof(PlayerMovement));
                }
                return _ii;
            }
        
        }

        // Update is called once per frame
        void Update()
        {
            // Collision and hotspot checks run only for keyboard input, but movement is applied
            // for every input type.
            switch (Controls.ii.inputType)
            {
                case InputType.Keyboard:
                    // Checked before moving, so a wall hit zeroes movement in the same frame.
                    checkKeyboardCollisions();
                    break;
                case InputType.Mouse:
                    break;
                case InputType.KeyboardAndMouse:
                    break;
            }
            handleMovement();
        }
        void handleMovement()
        {
            // Horizontal only. With movement -1 and WalkSpeed 3, the player moves 3 units left per
            // second after deltaTime scaling.
            velocity = new Vector2(movement * Player.ii.WalkSpeed, 0);
            
            player.transform.Translate(new Vector3(velocity.x, velocity.y, 0) * Time.deltaTime);
        }
        public void Flip()
        {
            Player.ii.FACINGRIGHT = !Player.ii.FACINGRIGHT;

            flipScale = player.transform.localScale;
            // Negating x mirrors the player. The speech parent is given the player's whole
            // resulting scale, not a separately negated one.
            flipScale.x *= -1;
            player.transform.localScale = flipScale;
            playerSpeechParent.transform.localScale = flipScale;
        }
        /// <summary>
        /// Checks for collisions using raycasts.If wall found, sets COLLIDING to true. If
        /// on top of an object, it sets ONHOTSPOT to true, else switches back to false.
        /// </summary>
        void checkKeyboardCollisions()
        {

            
            //ray cast to check wall collision
            RaycastHit2D touch;
            // The ray starts half the collider height above the player and runs the collider's
            // width in the facing direction. A 2×4 collider starts it 2 units up, with length 2.
            Vector3 pos1 = player.transform.position + new Vector3(0, boxCollider.size.y / 2, 0);
            Debug.DrawRay(pos1, Vector3.right * getDirection() * boxCollider.size.x, Color.white);
            touch = Physics2D.Raycast(pos1, Vector2.right * getDirection(), boxCollider.size.x, Defaults.ii.wallLayer);
            

            if (touch)
            {
                Player.ii.COLLIDING = true;
                // Movement stays zero until SetMovement is called again, even when turning away
                // from the wall.
                movement = 0;
            }
            else
            {
                Player.ii.COLLIDING = false;
                
            }

            //raycast to check if player is over an object
            RaycastHit2D objectTouch;
            Vector3 play_pos = player.transform.position;
            Debug.DrawRay(play_pos, Vector3.up * boxCollider.size.y, Color.red);
            // Upward ray of collider height from the player's position; the first InteractiveLayer
            // hit becomes the focused object.
            objectTouch = Physics2D.Raycast(play_pos, Vector3.up, boxCollider.size.y, Defaults.ii.InteractiveLayer);

            if (objectTouch)
            {
                Player.ii.FocusedObject = objectTouch.collider.gameObject.GetComponent<InteractiveObject>();
                HotSpotsGUI.ii.UpdateText(objectTouch.collider.gameObject.GetComponent<InteractiveObject>());

                Player.ii.ONHOSTSPOT = true;

                
            }
            else
            {
                // Cleared on every frame with no hit, so FocusedObject is null whenever the player
                // is off a hotspot.
                Player.ii.FocusedObject = null;
                HotSpotsGUI.ii.ClearText();
                Player.ii.ONHOSTSPOT = false;
            }
            

        }
        /// <summary>
        /// used for the raycast origin points calculations
        /// </summary>
        /// <returns>the actor's direction</returns>
        int getDirection()
        {
            if (Player.ii.FACINGRIGHT)
                return 1;
            return -1;
        }

        /// <summary>
        ///Sets the movement variable, in order to change the actor's velocity
        /// </summary>
        /// <param name="value">Movement velocity, where 0 equals static and negative values can inverse the direction</param>
        public void SetMovement(float value)
        { 
            movement = value; 
        }
    }
}
