/*
 * A GameEvent subclass whose Start and Update do nothing.
 */
using UnityEngine;


namespace VELRALIX
{
    public class test : GameEvent
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
