/*
 * Runs the Examine action. When the player examines an object, it speaks a line taken from the
 * object's own texts or from the defaults, pans into a zoom view, shows a close-up object, or only
 * posts the event. examineCount is the only state kept between examinations, and it advances
 * according to examineBehaviour. For zoom containers, Start makes the listed child objects
 * non-interactive until IZoomContainer pans the camera and hands them to ExamineZoom. The is*
 * predicates are the names used in the VisibleWhen attributes to hide fields the current mode does
 * not use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VELRALIX;
using Vexe.Runtime;
using Vexe.Runtime.Types;



namespace VELRALIX
{
    [DefineCategory("Examinable", 2.8f, "examineText","useRandomDefaultsTexts","RandomText","examineCount","examineBehaviour","zoomSpeed","zoomMargin","showInventory","childObjects","closeUpObject","closeUpObjectOffset")]
    [RequireComponent(typeof(InteractiveObject))]
	[System.Serializable]
    public class Examinable : Actions
    {

        /// <summary>
        /// ZoomContainer pans to this object and enters zoom mode over childObjects. CloseUp shows
        /// closeUpObject at closeUpObjectOffset through ExamineCloseUP.
        /// </summary>
        public enum examineType {LinearText, LinearThenLastText, LinearThenRandomText, RandomText, Event, ZoomContainer, CloseUp}
        [Comment("It affects the variations in the player speech when examinig \n" +
         "[LinearText]: Go through the linear list then repeat from beggining \n" +
         "[LinearThenLast] Go through the linear list then repeat the last.\n" +
         "[LinearThenRandom] Go through the linear list then through the random list. \n" +
         "[RandomText] Get a random text from the list \n" +
         "[Event] Will ignore everything and just play the before and after Events", true)]
        public examineType examineBehaviour;

        [Paragraph]
        [VisibleWhen(new string[] { "isExamine" })]
        [PerItem("Paragraph")]
        [Display((Seq)10)]
        public string[] examineText;


        [VisibleWhen(new string[] { "isExamine" })]
        public string[] RandomText;


        [VisibleWhen(new string[] { "isExamine" })]
        public bool useRandomDefaultsTexts = true;

        [VisibleWhen(new string[] { "isZoomContainer" })]
        public float zoomMargin;

        [VisibleWhen(new string[] { "isZoomContainer" })]
        public float zoomSpeed;

        [VisibleWhen('|', new string[] { "isZoomContainer", "isCloseUp" })]
        [Comment("Should the zoom/closeUp event show the inventory?.", true)]
        public bool showInventory;


        /// <summary>
        /// This is the index into examineText of the next linear line. Awake resets it to 0.
        /// </summary>
        int examineCount;
        
        
        [VisibleWhen(new string[] { "isZoomContainer" })]
        [Comment("These objects will be non interacive until zoom mode is ON.", true)]
        public List<InteractiveObject> childObjects;

        [VisibleWhen(new string[] { "isCloseUp" })]
        public GameObject closeUpObject;
        
        [BetterV2]
        [VisibleWhen(new string[] {"isCloseUp"})]
        [Comment("The offset XY to placve the closeUP object.", true)]
		public Vector2 closeUpObjectOffset;
        
      
        void Awake () 
		{
			examineCount = 0;
			ActionID = ActorActions.Examine;
		}

        void Start()
        {
            if (examineBehaviour == examineType.ZoomContainer)
            {
                // Order matters here. SwitchState(Interactive) puts the zoom children into
                // InteractiveInZoom, and the loop after it overrides that with NonInteractive
                // until zoom mode begins.
                interactiveObject.SwitchState(ObjectStates.Interactive);
                foreach (InteractiveObject child in childObjects)
                {
                    child.SwitchState(ObjectStates.NonInteractive);
                }
            }
        }
		
		public void Reset()
		{
			MoveActorBeforeAction = false;
			ActionID = ActorActions.Examine;
		}


        public override IEnumerator ExecuteAction()
        {


            callerBaseObject = GetComponent<BaseObject>();
			// The event is posted before the speech is chosen. PostEvent itself checks
			// GenerateEvents.
			interactiveObject.PostEvent (ActorActions.Examine);
			string _speech = string.Empty;
			switch (examineBehaviour) 
			{

			case examineType.LinearText: 

                _speech = ExamineLinear();
                // The count advances after the line is picked, so the first examination uses
                // examineText[0].
                countExaminations();
				break;
			case examineType.LinearThenLastText:
                _speech = ExamineLinear();
                countExaminations();
                break;
			case examineType.LinearThenRandomText: 

                _speech = ExamineLinearThenRandom();
                countExaminations();
				break;
			// RandomText mode takes a default line every time and never advances the count.
			case examineType.RandomText:
			_speech = ExamineRandom();
			break;
			case examineType.Event:
			break;
            // The zoom and close-up modes leave _speech empty, so nothing is said after them.
            case examineType.ZoomContainer:
                yield return StartCoroutine(IZoomContainer());
                break;
            case examineType.CloseUp:
                if (closeUpObject != null)
                {
                    yield return StartCoroutine(ExamineCloseUP.ii.IExecute(closeUpObject, closeUpObjectOffset, true, showInventory));
                }
                yield return new WaitForSeconds(.01f);
			break;
			}

            if (_speech != string.Empty)
            {
                yield return StartCoroutine(Player.ii.ISay(_speech));
            }
            // The emotion reset is started on CutsceneController, so that component owns the
            // coroutine rather than this one.
            yield return CutsceneController.ii.StartCoroutine(Player.ii.SetEmotion(ActorEmotions.normal));
            yield return new WaitForSeconds(.01f);
        }



        public IEnumerator IZoomContainer(){

            // A value of zero counts as unset, so the margin falls back to 0.5 and the speed to 1.
            // These defaults are written into the fields, so later calls see them.
            if (zoomMargin == 0.0f)
            {
                zoomMargin = 0.5f;
            }
            if (zoomSpeed == 0f)
            {
                zoomSpeed = 1f;
            }
            PanCloseOn panAction = new PanCloseOn(zoomSpeed, zoomMargin, interactiveObject);
            CutsceneCamera.ii.CutscenesOverlay.enabled = true;
            yield return StartCoroutine(panAction.IExecute());
            yield return StartCoroutine(ExamineZoom.ii.IExecute(interactiveObject, childObjects, showInventory));
            yield return new WaitForSeconds(.01f);
        }



		public string ExamineLinear(){

            // countExaminations keeps examineCount in range for LinearText and LinearThenLastText,
            // and ExamineLinearThenRandom checks the length itself for its mode. An empty
            // examineText falls back to a default line.
            if (examineText.Length > 0)
            {
                return examineText[examineCount];
            }
            else
            {
                return ExamineRandom();
            }

		}

		public string ExamineRandom(){

			return Defaults.ii.GetExamineDefaults();
		}

		/// <summary>
		/// With three texts this returns texts 0, 1 and 2, then a default line for every later
		/// examination. In any other mode it always returns a default.
		/// </summary>
		public string ExamineLinearThenRandom(){

			if( examineBehaviour == examineType.LinearThenRandomText){
				if(examineCount < examineText.Length){
					return ExamineLinear();
				}else{
					return ExamineRandom();
				}

			}else{
				return ExamineRandom();
			}


		}

		void countExaminations(){

			// LinearText wraps around. With three texts the count goes 1, 2, 0, so the lines
			// repeat 0, 1, 2, 0, and an empty list also resets the count to 0.
			if(examineBehaviour == examineType.LinearText){

				examineCount ++;
				if (examineCount >= examineText.Length) {
					examineCount = 0;
				}
			}
			// LinearThenLastText stops at the last index. With three texts the count goes 1, 2, 2,
			// so the last line repeats, and an empty list leaves the count at 0.
			if(examineBehaviour == examineType.LinearThenLastText){
				if (examineCount < examineText.Length-1) {
					examineCount ++;
				}


			}
			// This mode keeps counting past the end of the list. ExamineLinearThenRandom switches
			// to default lines once the count reaches the length.
			if(examineBehaviour == examineType.LinearThenRandomText){

				examineCount ++;
			}

		}


		/// <summary>
		/// This is the predicate behind the VisibleWhen("isZoomContainer") fields.
		/// </summary>
		public bool isZoomContainer(){

			if(examineBehaviour == examineType.ZoomContainer){
				return true;
			}
			else{
				return false;
			}

		}

		public bool isCloseUp()
		{
			if (examineBehaviour == examineType.CloseUp)
			{
				return true;
			}
			else
			{
				return false;
			}	
		}

		public bool isEvent(){
			if (examineBehaviour == examineType.Event) {
				return true;
			}else{
				return false;
			}
		}

		/// <summary>
		/// This returns true for the four text modes and controls the display of examineText and
		/// the other text fields.
		/// </summary>
		public bool isExamine(){
			if(examineBehaviour == examineType.LinearText || examineBehaviour == examineType.LinearThenLastText || examineBehaviour == examineType.LinearThenRandomText || examineBehaviour == examineType.RandomText){
				return true;
			}
			else{
				return false;
			}
		}










    }
}
