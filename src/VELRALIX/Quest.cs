using UnityEngine;
using System;
using Vexe.Runtime.Types;

namespace VELRALIX
{
/** \brief Serializable Quest class.
 * 
 *  This is the serializable Quest Class, used in the QuestManager and the QuestUIManager.
 * 
 */
[System.Serializable]
public class Quest
{
    public string Name;

    // Data Containers
    [Show]
    public DataContainer Properties;

    [Show]
    public DataContainer Conditions;

    [Show]
    public DataContainer FullfilledConditions;

    /// <summary>
    /// Unlike Title and Description, there is no fallback here. "State" must already be in
    /// Properties.
    /// </summary>
    public string State {
        get { return (string)Properties["State"]; }
        set { Properties["State"] = value; }
    }

    public string Title {
        get {
            if (Properties.ContainsKey("Title"))
                return (string)Properties["Title"];
            else
                return "No Title";
        }
        set { Properties["Title"] = value; }
    }

    public string Description {
        get { 
            if (Properties.ContainsKey("Description"))
                return (string)Properties["Description"];
            else
                return "No Description";
        }
        set { Properties["Description"] = value; }
    }

    /// <summary>
    /// This constructor leaves the container labels unset. Parse sets them through Initialize on
    /// the first subheader.
    /// </summary>
    public Quest(string _name)
    {
        Name = _name;

        Properties = new DataContainer();
        Conditions = new DataContainer();
        FullfilledConditions = new DataContainer();
    }

    public Quest()
    {
        Name = "New Quest";

        Properties = new DataContainer();
        Conditions = new DataContainer();
        FullfilledConditions = new DataContainer();
        Properties.label = "Properties";
        Conditions.label = "Conditions";
        FullfilledConditions.label = "Fullfilled";
    }

    public void AddDescription(string text) {
        // With no Description yet, the getter's fallback is kept, giving "No Description" plus a
        // newline plus text.
        Description += Environment.NewLine + text;
    }

    /// <summary>
    /// QuestManager looks quests up by this value.
    /// </summary>
    public override string ToString()
    {
        return Name;
    }

    public void Initialize()
    {
        Properties.label = "Properties";
        Conditions.label = "Conditions";
        FullfilledConditions.label = "Fullfileld";
    }

    public void Start() {
        State = "Started";
        Debug.Log("Quest " + Name + " Started");
        // Posting OnQuestAdded is what gives the quest its button on the tablet.
        Message.Post<OnQuestAdded>(new OnQuestAdded(this));
    }

    public void End() {
        State = "Completed";
        Debug.Log("Quest " + Name + " Completed");
    }
	
	/// <summary>
	/// Case-insensitive match, and DCName must not be null. "Fullfilled" is the name the script
	/// parser passes. Any other name, including "Properties", returns Properties.
	/// </summary>
	public DataContainer GetDataContainer(string DCName) {
		if (DCName.ToUpper() == "CONDITIONS")
			return Conditions;
		else if (DCName.ToUpper() == "FULLFILLEDCONDITIONS" || DCName.ToUpper() == "FULLFILLED")
			return FullfilledConditions;
		
		return Properties;
	}
}

/** \brief Struct used by the Messaging System when a Quest is updated
 * 
 * 
 *  This Struct is used by the Messaging system to relay to the UI that a quest has been updated and to update UI elements accordingly.
 *  
 * 
 */
public struct OnQuestUpdate
{
    /// <summary>
    /// Quest is a class, so this holds a reference to the live quest.
    /// </summary>
    public Quest quest;

    public OnQuestUpdate(Quest _quest)
    {
        quest = _quest;
    }
}

/** \brief Struct used by the Messaging System to when a Quest is Added
 *  
 * 
 *  This Struct is used by the Messaging System to relay to the UI when a quest has been added to tell UI  elements to check all available quests.
 * 
 * 
 */
public struct OnQuestAdded
{
    public Quest quest;

    public OnQuestAdded(Quest _quest)
    {
        quest = _quest;
    }
}
}
