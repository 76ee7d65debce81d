using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
namespace VELRALIX
{
    [DefineCategory("Status", "Events")]
    [DefineCategory("Advanced")]
    [DefineCategory("Help")]
    [ExecuteInEditMode]
    public class InteractiveObject :BaseObject
    {
        [Show]
        [Category("Advanced")]
        public string article;

        [Category("Advanced")]
        [Comment("The obstacle flag, if tru, will update the Z axis automatically acording to its current Y axis. Useful for objects in the middle of the screen wich an actor will be behind and in front according to its Y axis position.)", applyGui: true)]
        public bool obstacle;
        [Comment("If this is true, it wont shoew popup for possible actions, instead it will execute a predefined action with a single click", applyGui: true)]
        [Category("Advanced")]
        public InteractionMode interactionMode;
        [VisibleWhen("isOneClick")]
        [Category("Advanced")]
        [Comment("Which action to trigger with in single click mode. \n Remember to also add the component to the object  ", applyGui: true)]
        public ActorActions OneClickAction;

        [VisibleWhen("obstacle")]
        public SpriteRenderer spriteRenderer;


        [Hide] public bool examinable;
        [Hide] public bool usable;
        [Hide] public bool openable;
        [Hide] public bool container;
        [Hide] public bool lockable;
        [Hide] public bool talkable;
        [Hide] public bool exit;
        [Hide] public bool takeable;
        [Hide] public bool combinable;
        [Hide]  public bool custom;
        [Category("Status")]


      
        [Display(Vexe.Runtime.Types.Seq.FourColumns)]
        [Show]
        public List<ActorActions> allowedActions = new List<ActorActions>();


        #region  Editor Stuff
        void OnDrawGizmosSelected()
        {
            if(SweetSpot != Vector2.zero)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(SweetSpot, 0.15f);
            }


            if (State == ObjectStates.Hidden)
            {

              
            }


           
        }
        public virtual void Reset()
        {
            gameObject.layer = (int)Mathf.Log(Defaults.ii.InteractiveLayer.value, 2);
            if (GetComponent<SpriteRenderer>() != null)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }


            Name = gameObject.name;
            article = "the";
            FindModules();
        }

        #endregion


        #region Overrides
        void Update()
        {
            #region Level Design helpers

#if UNITY_EDITOR

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {

            }
#endif

            #endregion
            
            if (obstacle)
                spriteRenderer.sortingOrder = (int)(transform.position.y * -10);

        }


     
        public void FindModules()
        {



            if (GetComponent<Actor>())
            {
                if (GetComponent<Actor>() && GetComponent<Actor>().canBeTalked)
                {
                    talkable = true;
                    if (allowedActions == null || !allowedActions.Contains(ActorActions.Talk))
                    {
                        allowedActions.Add(ActorActions.Talk);
                    }

                }
                if (GetComponent<Actor>() && !GetComponent<Actor>().canBeTalked)
                {

                    if (allowedActions.Contains(ActorActions.Talk))
                    {
                        allowedActions.Remove(ActorActions.Talk);
                    }
                    talkable = false;
                }

            }

            else
            {
                if (talkable)
                {
                    if (allowedActions.Contains(ActorActions.Talk))
                    {
                        allowedActions.Remove(ActorActions.Talk);
                    }
                }
                talkable = false;
            }

            if (GetComponent<Examinable>())
            {
                examinable = true;
                if (allowedActions == null || !allowedActions.Contains(ActorActions.Examine))
                {
                    allowedActions.Add(ActorActions.Examine);
                }

            }

            else
            {
                if (examinable)
                {
                    if (allowedActions.Contains(ActorActions.Examine))
                    {
                        allowedActions.Remove(ActorActions.Examine);
                    }
                }
                examinable = false;
            }

            if (GetComponent<Openable>())
            {
                openable = true;
                if (allowedActions == null || !allowedActions.Contains(ActorActions.Open))
                {
                    allowedActions.Add(ActorActions.Open);
                }

            }
            else
            {
                if (allowedActions.Contains(ActorActions.Open))
                {
                    allowedActions.Remove(ActorActions.Open);
                }
                openable = false;
            }

            if (GetComponent<Usable>())
            {
                usable = true;
                if (allowedActions == null || !allowedActions.Contains(ActorActions.Use))
                {
                    allowedActions.Add(ActorActions.Use);
                }

            }

            else
            {
                if (usable)
                {
                    if (allowedActions.Contains(ActorActions.Use))
                    {
                        allowedActions.Remove(ActorActions.Use);
                    }
                }
                usable = false;

            }

            if (GetComponent<Exit>())
            {
                if (GetComponent<Openable>() != null)
                {
                    OpenableStates currentState = GetComponent<Openable>().OpenableState;
                    if (currentState == OpenableStates.Open)
                    {
                        exit = true;
                        if (!allowedActions.Contains(ActorActions.Exit))
                        {
                            allowedActions.Add(ActorActions.Exit);

                        }
                    }

                    else
                    {
                        if (exit)
                        {
                            if (allowedActions.Contains(ActorActions.Exit))
                            {
                                allowedActions.Remove(ActorActions.Exit);
                            }
                        }
                        exit = false;
                    }
                }

                else
                {

                    if ((allowedActions == null || !allowedActions.Contains(ActorActions.Exit)))
                    {
                        allowedActions.Add(ActorActions.Exit);
                    }
                    exit = true;
                }
            }
            else
            {
                if (exit)
                {
                    if (allowedActions.Contains(ActorActions.Exit))
                    {
                        allowedActions.Remove(ActorActions.Exit);
                    }
                }
                exit = false;
            }


            if (GetComponent<CustomAction>())
            {
                custom = true;
                if (allowedActions == null || !allowedActions.Contains(ActorActions.Custom))
                {
                    allowedActions.Add(ActorActions.Custom);
                }
            }
            else
            {
                if (custom)
                {
                    if (allowedActions.Contains(ActorActions.Custom))
                    {
                        allowedActions.Remove(ActorActions.Custom);
                    }
                }
                custom = false;
            }

            if (GetComponent<Lockable>() != null)
            {
                lockable = true;
            }
            else
            {
                lockable = false;
            }


            if (GetComponent<Item>())
            {
                if (GetComponent<Item>().IsInInventory())
                {
                    combinable = true;
                    takeable = false;
                    if (allowedActions == null || !allowedActions.Contains(ActorActions.Combine))
                    {
                        allowedActions.Add(ActorActions.Combine);
                    }

                    if (allowedActions.Contains(ActorActions.Take))
                    {
                        allowedActions.Remove(ActorActions.Take);
                    }
                }

                if (!GetComponent<Item>().IsInInventory())
                {
                    takeable = true;
                    combinable = false;
                    if (allowedActions == null || !allowedActions.Contains(ActorActions.Take))
                    {
                        allowedActions.Add(ActorActions.Take);
                    }

                    if (allowedActions.Contains(ActorActions.Combine))
                    {
                        allowedActions.Remove(ActorActions.Combine);
                    }
                }
            }

            else
            {
                if (takeable)
                {
                    if (allowedActions.Contains(ActorActions.Take))
                    {
                        allowedActions.Remove(ActorActions.Take);
                    }
                }

                if (combinable)
                {
                    if (allowedActions.Contains(ActorActions.Combine))
                    {
                        allowedActions.Remove(ActorActions.Combine);
                    }
                }
                combinable = false;
                takeable = false;
            }
        }

        #endregion

        #region Accesors for UNITY return values

        public int GetLayerOrder()
        {

            if( GetComponent<SpriteRenderer>() != null)
            {
                return GetComponent<SpriteRenderer>().sortingOrder;
            }

            else
            {
                return 0;
            }

        }

        public string getName()
        {
            return Name;
        }

        public bool isOneClick()
        {
            if (interactionMode == InteractionMode.OneClick)
            {
                return true;
            }

            return false;
        }

        #endregion


        public bool hasModule(ActorActions action)
        {
            bool isModule = false;
            switch (action)
            {


                case ActorActions.Walk:
                    isModule = false;
                    break;
                    
                case ActorActions.Examine:
                    if (GetComponent<Examinable>() != null)
                    {
                        isModule = true;
                    }
                    break;

                case ActorActions.Use:
                    if (GetComponent<Usable>() != null)
                    {
                        isModule = true;
                    }
                    break;

                case ActorActions.Open:
                    if (GetComponent<Openable>() != null)
                    {
                        isModule = true;
                    }
                    break;

                case ActorActions.Take:
                    if (GetComponent<Item>() != null)
                    {
                        isModule = true;
                    }
                    break;

                case ActorActions.Talk:
                    if (GetComponent<Dialogue>() != null)
                    {
                        isModule = true;
                    }
                    break;

                case ActorActions.Exit:
                    if (GetComponent<Exit>() != null)
                    {
                        isModule = true;
                    }
                    break;

                case ActorActions.Combine:
                    break;


                case ActorActions.None:
                    break;

                case ActorActions.Room:
                    if (GetComponent<Room>() != null)
                    {
                        isModule = true;
                    }
                    break;

                    
                default:
                    isModule = false;
                    break;
            }
            return isModule;
        }
    }

    public struct OnInteractiveObjectAction
    {
        public ActorActions Action;
        public BaseObject Object;

        public OnInteractiveObjectAction(ActorActions _action, BaseObject _object)
        {
            Action = _action;
            Object = _object;
        }
    }

}
