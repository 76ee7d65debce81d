using UnityEngine;
using Vexe.Runtime.Types;
using System;
using System.Collections.Generic;
using System.Linq;
namespace VELRALIX
{
    public class WalkableArea : BaseBehaviour
    {




        /*
         * SINGLETON ACCESOR
         */

        private static WalkableArea _ii = null;

        /// <summary>
        /// Lazily found and cached; stays null when no WalkableArea exists in the scene.
        /// </summary>
        public static WalkableArea ii
        {
            get
            {
                if(_ii == null)
                {
                    _ii = (WalkableArea)FindObjectOfType(typeof(WalkableArea));
                }


                return _ii;
            }
        }

        /*
         * Update Grid
         */
        public Grid grid;

        public void SetGrid(Grid _grid)
        {
            grid = _grid;
        }

        /*
         * Path Finding Procedure
         */

        public void FindPath( Vector2 startPos, Vector2 TargetPos)
        {
            // A* search on the current grid. The result goes into grid.path only if the target is
            // reached; otherwise grid.path keeps its earlier value.
            VELRALIX_Node startNode = grid.GetNodeFromWorldPoint(startPos);
            VELRALIX_Node targetNode = grid.GetNodeFromWorldPoint(TargetPos);

            if (targetNode.walkable == false )
            {
               // An unwalkable click is moved toward the start so the search has a reachable goal.
               targetNode = findClosestWalkableNode(startNode, targetNode);
            }

            VELRALIX_Heap<VELRALIX_Node> openSet = new VELRALIX_Heap<VELRALIX_Node>(grid.MaxSize);
            HashSet<VELRALIX_Node> closedSet = new HashSet<VELRALIX_Node>(); //hashset slower but uniwue values

            openSet.Add(startNode);

            while (openSet.Count > 0 )
            {

   
                //set current node as first one. If we find a better node, update the current node
                VELRALIX_Node currentNode = openSet.RemoveFirst();

              


                closedSet.Add(currentNode);

                //If we added the last node on the path search, we are done, we have a path, and we break out of the loop
                if (currentNode == targetNode )
                {
                RetracePath(startNode, targetNode);
                    return;
                }

                foreach (VELRALIX_Node neighbour in grid.GetNeighBours(currentNode))
                {


                    // Walls and nodes already expanded are never reconsidered.
                    if(neighbour.walkable ==false || closedSet.Contains(neighbour))
                    {
                        continue;
                    }

                    int newMovementCostToNeighBour = currentNode.gCost + GetNodeDistance(currentNode, neighbour); //if we need to check this neighbour node again, store how much this node has cost so far    
                    if(newMovementCostToNeighBour < neighbour.gCost || !openSet.Contains(neighbour))
                    {
                        //if we need to check this neighbour again calculate all the costs so we have an updated view off all neighbour node movement costs
                        neighbour.gCost = newMovementCostToNeighBour; 
                        neighbour.hCost = GetNodeDistance(neighbour, targetNode);

                        //we should check what node has access to this one so we can trace the path
                        neighbour.parent = currentNode;


                        //must check if object on my open set (argh!)
                        if (!openSet.Contains(neighbour))
                        {
                            openSet.Add(neighbour);
                        }

                    }
                }

            }
        }
        void RetracePath(VELRALIX_Node startNode, VELRALIX_Node endNode)
        {
            List<VELRALIX_Node> path = new List<VELRALIX_Node>(); //add the path
            // Follows parent links back from the end. The stored path includes the end node but
            // not the start node.
            for (VELRALIX_Node currentNode = endNode; currentNode != startNode; currentNode = currentNode.parent)
            {
                path.Add(currentNode);
            }

            path.Reverse();

            grid.path = path;
        }

        int GetNodeDistance(VELRALIX_Node a, VELRALIX_Node b)
        {
            int distX = Mathf.Abs(a.gridX - b.gridX);
            int distY = Mathf.Abs(a.gridY - b.gridY);

            if(distX > distY)
            {
                // 10 per straight step and 14 per diagonal, about 10·√2. For dx = 5, dy = 2: 14·2
                // + 10·3 = 58.
                return 14 * distY + 10 * (distX - distY);
            }

            return 14 * distX + 10 * (distY - distX);

        }

        /*
            let´s search in 30 steps along the line towards the start node for a walkable one. we put this  value direct for now.
        */
         VELRALIX_Node findClosestWalkableNode( VELRALIX_Node startNode, VELRALIX_Node targetNode)
        { 

            
            
            if (targetNode.walkable == false)
            {
                // Samples 30 points from the target toward the start; i = 30 lands on the start
                // position. If no sample is walkable, the original unwalkable target is returned.
                for (int i = 1; i <= 30; i++)
                {
                    Vector2 interpolatedWorldPosition = Vector2.Lerp(targetNode.worldPosition, startNode.worldPosition, ((float)i / 30));
                    VELRALIX_Node testNode = WalkableArea.ii.grid.GetNodeFromWorldPoint(interpolatedWorldPosition);

                    if (testNode.walkable)
                    {
                        return testNode;
                    }
                }
            }
       
            return targetNode;
        }

    }
}
