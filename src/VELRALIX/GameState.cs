/*
 * Holds global game-mode flags and cutscene ownership in one scene singleton that other code reads
 * and sets. StartCutscene records the first owner with the mode it interrupts and records the
 * active action with its prior mode. It then hands the owner to the cutscene camera and switches
 * to Cutscene. The coroutines move between examine-zoom, close-up, in-zoom action and dialog modes
 * by toggling the inventory popover, the zoom canvas, the inventory and the matching flags.
 */
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using System.Collections;
using System.Collections.Generic;
using VELRALIX;

namespace VELRALIX
{
    public class GameState:BaseBehaviour 
    {
        public bool PAUSED;
        public bool SOMEONETALKING;
	    public bool CUTSCENE;
        public bool BUSY;
        public bool DIALOG;
        public bool DIALOG_CHOICE_GUI_OPEN;
        public bool INVENTORY_ITEM_SELECTED;
	    public bool INVENTORY_MOUSE_EVENT;
	    public bool PHABLET_OPEN;
	    public bool DATALOG_READER_OPEN;
	    public bool PERFORMING_ACTION;
	    public bool PERFORMING_IN_ZOOM_ACTION;
	    public bool PERFORMING_IN_CLOSE_UP_ACTION;

	    /// <summary>
	    /// Current mode; preCutsceneGameMode and preActionGameMode keep copies taken before a
	    /// cutscene or action.
	    /// </summary>
	    public GameMode GAME_MODE;

	    [Comment("In this state, we are examining with zoom.")]
	    public bool EXAMINE_ZOOM;
	    public bool CLOSE_UP;
	    public Actions cutsceneOwnerAction;
	    public Actions cutsceneActiveAction;
	    public GameMode preCutsceneGameMode;
	    public GameMode preActionGameMode;
	    public Dialogue ActiveDialog;
        private static GameState _ii=null;
        /// <summary>
        /// Lazily found in the scene and cached; null if no GameState exists.
        /// </summary>
        public static GameState ii
        {
            get
            {
                if(_ii==null)
                {
                    _ii = (GameState)FindObjectOfType(typeof(GameState));
                }
                return _ii;
            }
        
        }
    void Awake()
    {
        //Initialize the variables
        PAUSED = false;
    }


    /// <summary>
    /// Only the first caller becomes owner; later calls are ignored until ClearCutsceneOwner resets
    /// it to null.
    /// </summary>
    public void SetCutsceneOwner(Actions action)
    {
		if(cutsceneOwnerAction == null)
		{
			cutsceneOwnerAction = action;
			preCutsceneGameMode = GAME_MODE;
			CutsceneCamera.ii.SetOwner(action);

		}
    }
    
	/// <summary>
	/// Because the owner is kept from an earlier call, the camera is enabled for the existing
	/// owner, which may differ from the one passed.
	/// </summary>
	public void StartCutscene(Actions owner, bool allignMainCamera=false)
	{
		
		ii.SetCutsceneOwner(owner);
		
		ii.SetCutsceneActiveAction(owner);
		
		CutsceneCamera.ii.Enable(ii.GetCutsceneOwner());
		
		CutsceneCamera.ii.AlignWithMainCamera();
		
		ii.GAME_MODE = GameMode.Cutscene ;
		
	}
	
	public Actions GetCutsceneOwner()
	{
		return cutsceneOwnerAction;
	}
	
    public void SetCutsceneActiveAction(Actions action)
    {
		preActionGameMode = GAME_MODE;
		cutsceneActiveAction = action;
    }

	//Used when we are performing a cutscene but we want to know which actor is playing
	//We must restore it after cutscene so it can trigger actions
	public bool isCutsceneOwner(Actions action)
	{
		// When no owner is set, passing null also returns true.
		if(action == cutsceneOwnerAction)
		{
			return true;
		}
		return false;
	}
    
	public void ClearCutsceneOwner()
	{
		cutsceneOwnerAction=null;
	}
    public void ClearCutsceneActiveAction()
    {
		cutsceneActiveAction=null;
    }
	 
	/// <summary>
	/// Lets code without its own MonoBehaviour run a coroutine on this object.
	/// </summary>
	public void StartChildCoroutine(IEnumerator coroutineMethod)
    {
		StartCoroutine(coroutineMethod);
	}
	 

	/// <summary>
	/// Clears the in-zoom action flag, so returning here from IEnterInZoomAction restores the zoom
	/// view. The inventory is awaited only when the zoom asks for it.
	/// </summary>
	public IEnumerator IEnterExamineZoomMode()
    {
        Inventory.ii.popoverCanvas.enabled=true;
        ExamineZoom.ii.ShowCanvas();

        ii.PERFORMING_IN_ZOOM_ACTION = false;
        ii.EXAMINE_ZOOM=true;
        ii.GAME_MODE = GameMode.ExamineZoom;
	    if(ExamineZoom.ii.ShowInventory)
	    {
			yield return StartCoroutine(Inventory.ii.IShow());
		}
		
		yield return new WaitForSeconds(0.001f);
        
        
        
    }
    
    /// <summary>
    /// ShowInventory is read from ExamineCloseUP, while the canvas shown is the ExamineZoom one.
    /// </summary>
    public IEnumerator IEnterCloseUpMode()
    {
        Inventory.ii.popoverCanvas.enabled=true;
        ExamineZoom.ii.ShowCanvas();
        
        ii.PERFORMING_IN_CLOSE_UP_ACTION = false;
        ii.CLOSE_UP =true;
        ii.GAME_MODE = GameMode.ExamineCloseUp;
	    if(ExamineCloseUP.ii.ShowInventory)
	    {
			yield return StartCoroutine(Inventory.ii.IShow());
		}
        yield return new WaitForSeconds(0.001f);
       
    }
    
    /// <summary>
    /// Hides the popover and zoom canvas and waits for the inventory to hide. EXAMINE_ZOOM and
    /// GAME_MODE are left unchanged.
    /// </summary>
    public IEnumerator IEnterInZoomAction()
    {
        
		Inventory.ii.popoverCanvas.enabled=false;
        ExamineZoom.ii.HideCanvas();
        
        ii.PERFORMING_IN_ZOOM_ACTION = true;
        yield return StartCoroutine(Inventory.ii.IHide());
		
		yield return new WaitForSeconds(0.001f);
    }
    public IEnumerator IEnterInCloseUpAction()
    {
		Inventory.ii.popoverCanvas.enabled=false;
        ExamineZoom.ii.HideCanvas();
        
        ii.PERFORMING_IN_CLOSE_UP_ACTION = true;
        yield return StartCoroutine(Inventory.ii.IHide());
		
		yield return new WaitForSeconds(0.001f);
    }
    public IEnumerator IEnterDialogMode()
    {
		if(ExamineZoom.ii.canvas.enabled)
		{
			ExamineZoom.ii.HideCanvas();
		}
		
		Inventory.ii.popoverCanvas.enabled=false;
		
		// The cutscene camera is claimed for this object only outside zoom, cutscene and close-up,
		// where a camera view is already in use.
		if(!ii.EXAMINE_ZOOM && !ii.CUTSCENE  && !ii.CLOSE_UP)
		{
			CutsceneCamera.ii.Enable(this);
		}
        ii.DIALOG = true;
        ii.GAME_MODE = GameMode.InDialog;
		yield return new WaitForSeconds(0.001f);
    }
    }
}
