/*
 * Builds and runs a pop-up menu of actions for the object the player has focused. Show stops the
 * player walking and enables one button slot per allowed action. It then places the panel at the
 * mouse, kept inside the screen, writes the title and enables the canvas. A click on a slot, or a
 * direct call with an action, goes to a CharacterActions call on Player.ii.FocusedObject and
 * closes the popup. Hover and click handlers swap the button sprites, and one looping coroutine
 * animates the hovered button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
public class ActionsPopup : BetterBehaviour
{
	
	#region VARIABLES
	public Canvas canvas;
 	public Text Title; 
	/// <summary>
	/// Indexed in parallel with PopUpButtonsList and the focused object's allowedActions, so both
	/// lists need at least as many entries as that object has actions.
	/// </summary>
	public Button[] buttons;
	public GameObject panel; // The parent panel of the buttons
	public float buttonSize;
	/// <summary>
	/// Set by Show and cleared by Hide; IsOpen reports it.
	/// </summary>
	private bool isOpen;
	
	public List<PopUpButtons> PopUpButtonsList;
	#endregion
	
	
	
	
	#region Instance Variables
        private static ActionsPopup _ii=null;
        /// <summary>
        /// Lazily found in the scene on first access and cached; it stays null if no ActionsPopup
        /// exists.
        /// </summary>
        public static ActionsPopup ii
        {
            get
            {
                if(_ii==null)
                {
                    _ii = (ActionsPopup)FindObjectOfType(typeof(ActionsPopup));
                }
                return _ii;
            }
        
        }
	#endregion
	
	#region Class_Methods
	/// <summary>
	/// Starts closed, so the canvas stays hidden until Show is called.
	/// </summary>
	void Start ()
	{
		Hide();
		

	}
	
	public void Show()
	{
		if (Player.ii.WALKING)
		Player.ii.StopWalking();
		
		// Slots are filled from Player.ii.FocusedObject, so a focused object must be set before
		// Show.
		GetButtonsToShow();
		
		
		Vector3 pos = Input.mousePosition;
		// Each edge shifts the popup by one scaled button size. With width 1920, buttonSize 100,
		// scale 1 and mouse x 1850, x becomes 1750. The top check adds 60 units to the button size;
		// with height 1080 and mouse y 1000, y becomes 840.
		if(( pos.x +(buttonSize*canvas.scaleFactor)) > Screen.width ) pos.x = pos.x - (buttonSize*canvas.scaleFactor);
		if(( pos.x - (buttonSize*canvas.scaleFactor)) < 0 ) pos.x = pos.x + (buttonSize*canvas.scaleFactor);
		
		if(( pos.y + ((buttonSize+60)*canvas.scaleFactor) ) > Screen.height ) pos.y = pos.y - ((buttonSize+60.0f)*canvas.scaleFactor); //Buttons hided by default, so this is needed
		if(( pos.y - (buttonSize*canvas.scaleFactor) ) < 0 ) pos.y = pos.y + (buttonSize*canvas.scaleFactor);
		
		panel.transform.position = pos;
		isOpen=true;
		
		// The title is the focused object's Name.
		RenameTitle();

		canvas.enabled = true;
		
		
	}
	public void Hide()
	{
	
		for(int i=0; i<buttons.Length-1;i++)
		{
			if(buttons[i].isActiveAndEnabled)
			{
				buttons[i].gameObject.SetActive(false);
			}
		}
		
		// Disabling the canvas hides the whole popup, including any button left active.
		canvas.enabled = false;
		isOpen=false;
		
	}
	
	public void RenameTitle()
	{
		Title.text = Player.ii.FocusedObject.Name;
	}
	
	public bool IsOpen()
	{
		return isOpen;
	}
	
	/// <summary>
	/// Slot i mirrors allowedActions[i]. On an object without an Openable component every action
	/// gets a visible button with its action, label and idle sprite. On an openable object only
	/// Exit, and Open while the object is Locked, are switched on. Slots that are skipped keep
	/// their previous active state.
	/// </summary>
	void GetButtonsToShow()
	{
		int i;
		int count= Player.ii.FocusedObject.allowedActions.Count;
		for(i=0;i<count;i++)
		{
			ActorActions a = Player.ii.FocusedObject.allowedActions[i];
			
			
			#region No openable component
			//Emulate all the checks for the standard actions. Default behaviour, but configurable
			if(Player.ii.FocusedObject.GetComponent<Openable>()==null)
			{
				// Sprites come from Defaults for this action and object; the idle frame is shown
				// first.
				buttons[i].gameObject.SetActive(true);
				
				PopUpButtonsList[i].buttonAction = a;
				PopUpButtonsList[i].buttonLabel = a.ToString();
				PopUpButtonsList[i].Sprites = Defaults.ii.GetActionUIButtonSprite(a, Player.ii.FocusedObject);
				PopUpButtonsList[i].buttonObject.image.sprite = PopUpButtonsList[i].Sprites.idle;

			}
			#endregion




			else
			{
				if(a == ActorActions.Exit)
				{
					buttons[i].gameObject.SetActive(true);
	
					PopUpButtonsList[i].buttonAction=a;
					PopUpButtonsList[i].buttonLabel=a.ToString();
					PopUpButtonsList[i].Sprites = Defaults.ii.GetActionUIButtonSprite(a, Player.ii.FocusedObject);
					PopUpButtonsList[i].buttonObject.image.sprite = PopUpButtonsList[i].Sprites.idle;

				}
				//Show open lock
				if(a == ActorActions.Open && Player.ii.FocusedObject.GetComponent<Openable>().OpenableState == OpenableStates.Locked)
				{
					// Open is offered here only when OpenableState is Locked.
					buttons[i].gameObject.SetActive(true);
	
					PopUpButtonsList[i].buttonAction=a;
					PopUpButtonsList[i].buttonLabel=a.ToString();
					PopUpButtonsList[i].Sprites = Defaults.ii.GetActionUIButtonSprite(a, Player.ii.FocusedObject);
					PopUpButtonsList[i].buttonObject.image.sprite = PopUpButtonsList[i].Sprites.idle;
					

				}
			}

		}

	}	
	
	/// <summary>
	/// Resolves slot btn to its stored action. Examine and Use close the popup before acting, while
	/// the other actions act first and then close. An action with no branch only closes the popup.
	/// </summary>
	public void GetClickedAction(int btn)
	{
		
		// Reset before dispatching, so the action's text is not skipped.
		Actor.SkipNextText(false);
		
		ActorActions act = PopUpButtonsList[btn].buttonAction;
		

		if(act == ActorActions.Examine)
		{
			Hide();
			CharacterActions.Examine(Player.ii.FocusedObject);
			return;
		}
		
		if(act == ActorActions.Use)
		{
			Hide();
			CharacterActions.Use(Player.ii.FocusedObject);
			return;
		}
		
	
		// The object passed is whichever object is focused at click time, not when the popup
		// opened.
		if(act == ActorActions.Open) 
		{
			CharacterActions.OpenClose(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Talk)
		{
			CharacterActions.Talk(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Exit)
		{
			CharacterActions.Exit(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Take)
		{
			CharacterActions.Take(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Combine)
		{
			CharacterActions.Combine(Player.ii.FocusedObject);
			Hide();
			return;
		}

	
		if(act == ActorActions.Custom)
		{
			CharacterActions.Custom(Player.ii.FocusedObject);
			Hide();
			return;
		}


		Hide();
	}
	
	/// <summary>
	/// Same dispatch for a given action without a slot. Custom has no branch here, so it only
	/// closes the popup.
	/// </summary>
	public void GetClickedAction(ActorActions action)
	{
		
		Actor.SkipNextText(false);
		ActorActions act = action;

		if(act == ActorActions.Examine)
		{
			Hide();
			CharacterActions.Examine(Player.ii.FocusedObject);
			return;
		}
		
		if(act == ActorActions.Use)
		{
			Hide();
			CharacterActions.Use(Player.ii.FocusedObject);
			return;
		}
		

		if(act == ActorActions.Open) 
		{
			CharacterActions.OpenClose(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Talk)
		{
			CharacterActions.Talk(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Exit)
		{
			CharacterActions.Exit(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Take)
		{
			CharacterActions.Take(Player.ii.FocusedObject);
			Hide();
			return;
		}
		
		if(act == ActorActions.Combine)
		{
			CharacterActions.Combine(Player.ii.FocusedObject);
			Hide();
			return;
		}
		Hide();
	}
	
	/// <summary>
	/// Stops every coroutine on this behaviour, which includes any earlier button animation, before
	/// starting the loop for this button.
	/// </summary>
	public void OnButtonEnter(int btn)
	{
		StopAllCoroutines();
		StartCoroutine(IAnimateButton(btn));
	}
	
	/// <summary>
	/// Ends the animation and leaves the button on its idle sprite.
	/// </summary>
	public void OnButtonExit(int btn)
	{
		StopAllCoroutines();
		PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.idle;
	}
	
	/// <summary>
	/// Ends the animation and shows the clicked sprite until another handler changes it.
	/// </summary>
	public void OnButtonClicked(int btn)
	{
		StopAllCoroutines();
		PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.clicked;
	}
	
	/// <summary>
	/// Loops until stopped, alternating frame1 and idle each second, so the button blinks with a
	/// two-second cycle.
	/// </summary>
	IEnumerator IAnimateButton(int btn)
	{

		while(true)
		{

			PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.frame1;
			yield return new WaitForSeconds(1.0f);
			PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.idle;
			yield return new WaitForSeconds(1.0f);
		}
	}
	#endregion
		/// <summary>
		/// Pop up buttons. Used to separate the action button from the logic behing.
		/// The rest is UI visuals
		/// </summary>
		[System.Serializable]
		public class PopUpButtons
		{
					public int buttonIndex;
					/// <summary>
					/// Gomeobject of the button
					/// </summary>
					public Button buttonObject;
					/// <summary>
					/// Deprecated. Was used to hold a literal text based label for the button
					/// </summary>
					public string buttonLabel;
					/// <summary>
					/// Contains the 3 sprites for the animated button pop ups
					/// </summary>
					public Defaults.UISpriteAnimations Sprites;
					/// <summary>
					/// The action that will be performed when clicking the button
					/// </summary>
					public ActorActions buttonAction;
		}
}
}
