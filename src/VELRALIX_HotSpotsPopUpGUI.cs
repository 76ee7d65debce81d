using UnityEngine;

using UnityEngine.UI;
using VELRALIX;
/// <summary>
/// Start and Update are empty; this behaviour does nothing.
/// </summary>
public class VELRALIX_HotSpotsPopUpGUI : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
