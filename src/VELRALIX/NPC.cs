/*
 * An Actor subtype that adds no members of its own.
 */
using UnityEngine;


namespace VELRALIX
{
    public class NPC : Actor
    {
	    public NPC(){}

    }
}
