/*
 * Base component for scene objects that belong to a room, are addressed by a unique name and can
 * be switched between interaction states. Reset and UpdateDefaults keep a registry in
 * Defaults.ii.interactiveObjects that maps each UniqueName to its object, so scripting can look
 * objects up by name. Start links the object to the Room found up its hierarchy. SwitchState sets
 * the physics layer and State of the object and its descendants, and for zoom-container objects it
 * also moves the Examinable child objects into the zoom layer. The other methods are small helpers
 * for colliders, sound, sprite visibility, scripted properties and running command strings through
 * GameEventParser.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VELRALIX;
using System.Xml.Serialization;
using System.Xml.XPath;
using Vexe.Runtime;
using Vexe.Runtime.Types;
using System.Linq;











namespace VELRALIX
	{
       [DefineCategory("Status", "Events", "Setup")]
       public class BaseObject : BaseBehaviour
       {
		//--Display Inspector Only
        [Comment("The name of the object. It will be used on popover and variables",true)]
        public string Name;

        /// <summary>
        /// Editing this field or pressing the button re-registers the object under the new name.
        /// The stored value can differ from the typed one when that name is already taken, as
        /// UpdateDefaults appends a suffix.
        /// </summary>
        [Comment("The unique name of the object that will be uised on defaults and scripting",true)]
        [OnChanged(Call = "UpdateDefaults")]
        [Button("UpdateDefaults")]
        public string UniqueName;

        /// <summary>
        /// This is an offset from the transform position, not a world position. SweetSpot adds the
        /// two together.
        /// </summary>
        [BetterV2]
        [Comment("The 'Sweet Spot', is the prefered spot where the actor would walk to in order execute an action.",true)]
		[Category("Advanced")]
		public Vector2 sweetSpotCoordinates;

        /// <summary>
        /// This field is shown only when a BoxCollider2D is present, because hasCollider checks
        /// only for that collider type.
        /// </summary>
        [Comment("Margin to apply when using closeOn command on this baseObject", true)]
        [Category("Advanced")]
        [VisibleWhen(new string[] {"hasCollider"})]
        public float CloseOnMargin;

        /// <summary>
        /// Start fills this in from the nearest Room in the hierarchy.
        /// </summary>
        [Category("Status")]
        [Comment("The room, if any this object belongs to. This is purely hierarchical, so in order to add or remove it o rooms in runtime should be done with AddToRoom/RemoveFromRoom", true)]
        [Show]
        public Room room;

        /// <summary>
        /// Changing this field in the inspector does not change any layers. Only SwitchState moves
        /// the object and its children between layers.
        /// </summary>
        [Comment("The State defines the posibility to interact with the object and to show it or hide it.", true)]
        [Button("SwitchState")]
		public ObjectStates State;

        [Category("Advanced")]
        [Comment("If true, this object will generate events after each action (use, examine, talk) these events can then be used to trigger an anything (update a quest for example)", true)]
        [Show]
		public bool GenerateEvents;
		//--End Display Only////////////////////////////////////////////////////////////





        [Comment("This are the properties than can be accessed by scripting. Make sure the modules updates stuff here aswell.", true)]
        [Show]
        public DataContainer Properties = new DataContainer("Object Properties");
      
        //******** PROPERTIES ****************
        //************************************
        public Vector2 SweetSpot{
			get{
				// Example: a position of (2, 1) with an offset of (0.5, -1) gives a sweet spot of
				// (2.5, 0).
				return (Vector2)transform.position + sweetSpotCoordinates;
			}
		}

        [Show]
        [Comment("Will force the collider to be 16:9 ratio.", true)]
        [VisibleWhen(new string[] { "hasCollider" })]
        public void AdjustColliderRatio()
        {
            // hasCollider looks only for a BoxCollider2D, so the GetComponent call below finds
            // that same collider.
            if (hasCollider)
            {
                BoxCollider2D col = GetComponent<BoxCollider2D>();
                float x = col.size.x;
                // The width is kept and the height is derived as width divided by 16/9, so a width
                // of 3.2 gives a height of 1.8.
                float ratio = 1.7777778f;
                float newY = x / ratio;
                col.size = new Vector2(x, newY);
                Debug.Log("Collider Bounds Adjusted");
            }
            else
            {
                Debug.Log("The Object has no collider");
            }
        }

        [Show]
        public void ActivateCollider(params int[] numbers)
        {
            // Indices follow the order in which GetComponents returns the colliders, and every
            // Collider2D type counts. All colliders are disabled first, so only the listed indices
            // end up enabled, and calling with no arguments disables them all.
            Collider2D[] cols = GetComponents<Collider2D>();
            foreach (Collider2D col in cols)
            {
                col.enabled = false;
            }
            foreach(int index in numbers){
                // An index that is out of range is logged and skipped instead of throwing.
                if (index >= 0 && index < cols.Length && cols[index] != null)
                {
                    cols[index].enabled = true;
                }
                else
                {
                    Debug.Log("No colider with index " + index + "  found in " + UniqueName);
                }
            }
        }



        //On draw gismos show where is the sweet spot.
		void OnDrawGizmosSelected()
		{
			// A world sweet spot of exactly (0, 0) is treated as unset and is not drawn. This also
			// happens when a nonzero offset happens to cancel out the position.
			if(SweetSpot != Vector2.zero){
				Gizmos.color = Color.yellow;
				Gizmos.DrawSphere(SweetSpot, .1F);
			}
		}


        /// <summary>
        /// Changes the state of the baseObject. Also changes the state for all children and childObjects.
        /// </summary>
        /// <param name="_state">The desired state.</param>
        public void SwitchState(ObjectStates _state)
        {

            // Each branch turns a LayerMask into a layer index with log2, which is exact only when
            // the mask has a single bit set. For example, a mask value of 256 gives layer 8.
            if (_state == ObjectStates.Interactive)
            {

                gameObject.layer = (int)Mathf.Log(Defaults.ii.InteractiveLayer.value, 2);

                // GetComponentsInChildren includes this object's own Transform.
                // GetComponentInChildren on a child starts with that child itself, so each
                // descendant gets its own layer set.
                Transform[] children = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform child in children)
                {
                    child.gameObject.GetComponentInChildren<Transform>().gameObject.layer = (int)Mathf.Log(Defaults.ii.InteractiveLayer.value, 2);
                    if (child.gameObject.GetComponent<BaseObject>() != null)
                    {
                        child.gameObject.GetComponent<BaseObject>().State = _state;
                    }
                }
                // This runs after the children loop, so the zoom-container child objects end in
                // the InteractiveInZoom layer and state even when they are also descendants.
                // isZoomContainerParent is evaluated twice here, and each call looks up Examinable
                // again.
                if(isZoomContainerParent() != null){
                    foreach(InteractiveObject interObject in isZoomContainerParent()) {
                        interObject.gameObject.layer = (int)Mathf.Log(Defaults.ii.InteractiveInZoomLayer.value, 2);
                        interObject.State = ObjectStates.InteractiveInZoom;
                    }
                }
                State = _state;
            }

            // Unlike the other branches, this one leaves the State field of descendant BaseObjects
            // unchanged. Only their layers change.
            if (_state == ObjectStates.NonInteractive)
            {

                gameObject.layer = (int)Mathf.Log(Defaults.ii.NonInteractiveLayer.value, 2);

                Transform[] children = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform child in children)
                {
                    child.gameObject.GetComponentInChildren<Transform>().gameObject.layer = (int)Mathf.Log(Defaults.ii.NonInteractiveLayer.value, 2);
                }
                State = _state;
            }

            if (_state == ObjectStates.Hidden)
            {
                gameObject.layer = (int)Mathf.Log(Defaults.ii.HiddenLayer.value, 2);

                Transform[] children = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform child in children)
                {
                    child.gameObject.GetComponentInChildren<Transform>().gameObject.layer = (int)Mathf.Log(Defaults.ii.HiddenLayer.value, 2);
                    if (child.gameObject.GetComponent<BaseObject>() != null)
                    {
                        child.gameObject.GetComponent<BaseObject>().State = _state;
                    }
                }

                State = _state;
            }

            if (_state == ObjectStates.InteractiveInZoom)
            {
                gameObject.layer = (int) Mathf.Log(Defaults.ii.InteractiveInZoomLayer.value,2);
                Transform[] children = gameObject.GetComponentsInChildren<Transform>();
                foreach (Transform child in children)
                {
                    child.gameObject.GetComponentInChildren<Transform>().gameObject.layer = (int)Mathf.Log(Defaults.ii.InteractiveInZoomLayer.value, 2);
                    if (child.gameObject.GetComponent<BaseObject>() != null)
                    {
                        child.gameObject.GetComponent<BaseObject>().State = _state;
                    }
                }
                State = _state;

            }

         }


        void Start()
        {
            // GetComponentInParent also checks this GameObject. The object is not added again if
            // the room already lists it.
            if (GetComponentInParent<Room>() != null)
            {
                room = GetComponentInParent<Room>();
                if (!room.objectsInRoom.Contains(this))
                {
                    room.AddObjectToRoom(this);
                }
            }
        }


        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor. The random suffix
        /// from 1 to 99 produces a default name such as "Door57", which UpdateDefaults then
        /// registers.
        /// </summary>
        void Reset()
        {
            UniqueName = gameObject.name + Random.Range(1, 100);
            UpdateDefaults(UniqueName);
		}




        /// <summary>
        /// Every existing entry that points to this object is removed first, so a rename leaves no
        /// stale keys. If the requested name belongs to another object, a random suffix from 1 to
        /// 99 is appended once (for example, "Key" becomes "Key23"), and the new name is not
        /// checked again before Add. The final name is written back to UniqueName.
        /// </summary>
        public void UpdateDefaults(string uniqueName)
        {
            if (Defaults.ii.interactiveObjects.ContainsValue(this))
            {
                // The keys are copied with ToList because entries are removed while the loop runs.
                foreach (string key in Defaults.ii.interactiveObjects.Keys.ToList())
                {
                    if (Defaults.ii.interactiveObjects[key] == this)
                    {
                        Defaults.ii.interactiveObjects.Remove(key);
                    }
                }
            }
            if (Defaults.ii.interactiveObjects.ContainsKey(uniqueName))
            {
                uniqueName = uniqueName + Random.Range(1, 100);
            }

            Defaults.ii.interactiveObjects.Add(uniqueName, this);
            UniqueName = uniqueName;
        }


        //-------METHODS


        public void PostEvent(ActorActions action)
        {
            // The event is posted only when GenerateEvents is on. Otherwise the call does nothing.
            if (GenerateEvents)
            {
                Message.Post<OnInteractiveObjectAction>(new OnInteractiveObjectAction(action, this));
            }

        }



        //audio
        public void AudioPlayOnce(AudioClip clip)
		{

            // Each audio helper needs an AudioSource on the same GameObject. Without one, it only
            // logs a warning and returns.
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                Debug.LogWarning("No audioSource to play the clip: " + clip.name + " in " + gameObject.name + "Please attach an auidoSource first.");
                return;
            }
            Debug.Log("Play Sound");
            audioSource.clip = clip;
			audioSource.loop = false; 
			// PlayOneShot plays the given clip without cutting off what is already playing, and
			// the loop setting does not affect it. The clip and loop fields are still set on the
			// source.
			audioSource.PlayOneShot(clip);
		}
		public void AudioPlayLooping(AudioClip clip)
		{
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                Debug.LogWarning("No audioSource to play the clip: " + clip.name + " in " + gameObject.name + "Please attach an auidoSource first.");
                return;
            }
            audioSource.clip = clip;
			audioSource.loop = true; 
			// Play uses the clip field set above and keeps looping until the source is stopped.
			audioSource.Play();
            Debug.Log("Play Sound");
		}

		public void AudioStop(AudioClip clip)
		{
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                Debug.LogWarning("No audioSource on " + gameObject.name + "Nothing To Stop");
                return;
            }
            Debug.Log("Stop Sound");
		}
		public void AudioStopAll()
		{
            AudioSource audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                Debug.LogWarning("No audioSource on " + gameObject.name + "Nothing To Stop");
                return;
            }
            Debug.Log("Stop Sound");
            // Stop halts whatever the source is currently playing, including a looping clip
            // started by AudioPlayLooping.
            audioSource.Stop();

		}

		//END audio



	


		public Room GetRoom()
		{
			return room;
		}

		public void Set(string property, string val)
		{
			// The value is written into Properties, the container that scripting reads. The string
			// is converted to GameData by that type's cast.
			Properties [property] = (GameData)val;

		}

		//--Basic


		public void SetSpriteVisibility(bool visible)
		{
			// Only this GameObject is searched, not its children. If no SpriteRenderer is found,
			// the method only logs a message.
			if(GetComponent<SpriteRenderer>() !=null)
			{
				Debug.Log("Setting sprite renderer viosibility");
				GetComponent<SpriteRenderer>().enabled = visible;
			}else{
				Debug.Log("No sprite renderer found in this baseObject");
			}
		}

        /// <summary>
        /// Only a BoxCollider2D counts here. This property also controls the inspector fields
        /// marked VisibleWhen("hasCollider").
        /// </summary>
        public bool hasCollider {
            get
            {
                if (GetComponent<BoxCollider2D>() != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// This returns null rather than an empty list when the object is not a zoom container.
        /// Callers must check for null, as SwitchState does.
        /// </summary>
        public List<InteractiveObject> isZoomContainerParent(){
            if (GetComponent<Examinable>() != null && GetComponent<Examinable>().examineBehaviour == Examinable.examineType.ZoomContainer)
            {
                return GetComponent<Examinable>().childObjects;
            }else{
                return null;
            }
        }



        //Scripting Console


        /// <summary>
		/// Executes a single command (caller: the baseobject this method is being called on)
		/// </summary>
        public void ExecuteCommand(string message)
        {
            // The parse coroutine starts on this object and the method returns at once. The
            // command runs over later frames and stops if this GameObject is deactivated or
            // destroyed.
            GameEventParser parser = new GameEventParser();
            StartCoroutine(parser.IParseGameEvent(message, false));
        }
        
        /// <summary>
		/// Executes a single command (caller: the baseobject this method is being called on)
		/// </summary>
        public IEnumerator IExecuteCommand(string message)
        {
            // This yields until the parsed command has finished, so a calling coroutine can wait
            // on it.
            GameEventParser parser = new GameEventParser();
            yield return StartCoroutine(parser.IParseGameEvent(message, false));
        }

    }
}
