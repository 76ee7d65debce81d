using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
/** \brief The Quest Manager Class.
 *  
 * This Class stores all quests and work as a singleton. It also parses all
 * the information related to the quests from a .txt file. By default the
 * quests are read from "Assets/Resources/Quests.txt".
 * 
 */
public class QuestManager : BaseBehaviour
{
	/// <summary>
	/// Concrete subclass so Unity and Vexe can serialize the string-to-Quest dictionary.
	/// </summary>
	[System.Serializable]
	public class QuestDict : SerializableDictionary<string, Quest> {

	}
	
	static QuestManager _ii = null;
	/// <summary>
	/// Looked up with FindObjectOfType on first use and cached. While no QuestManager exists in the
	/// scene this returns null and searches again on every access.
	/// </summary>
	public static QuestManager ii {
		get {
			if (_ii == null) {
				_ii = (QuestManager)FindObjectOfType(typeof(QuestManager));
			}
			return _ii;
		}
	}	

    /// <summary>
    /// The Parse and Clear buttons call the methods of those names in this class, so renaming
    /// either method breaks its button.
    /// </summary>
    [Display("Parse External File")]
    [Button("Parse")]
    [Button("Clear")]
    public string questsPath;

    public QuestDict questList;

    /// <summary>
    /// Quests are rebuilt from the file at startup, replacing any entries set in the inspector,
    /// unless the file is missing.
    /// </summary>
    void Start() {
        Parse();
    }

    /** \brief Update a Quest by finding it through a Quest File using its QUEST_ID element.
      * 
      * \param quest It's the QUEST_ID saved in Quest.cs class.
      * \param property Its first column inside the Quest .txt file.
      * \param data It's the value assigned to the a property inside the QUEST_ID, under the #Properties.
      *
      */
    public void UpdateQuest(string quest, string property, string data) {
        questList[quest].Properties[property] = data;

        // A property counts as fulfilled only if the quest also lists it as a condition and the
        // new value casts to true.
        if (checkCondition(quest, property, data))
        {
            print("Fullfiled!!!");
            questList[quest].FullfilledConditions[property] = true;
        }

        // This runs on every update, so a quest that is already complete gets OnCompletedQuest
        // again. That only sets State.
        if (isQuestCompleted(quest))
        {
            OnCompletedQuest(quest);
        }
    }
    /** \brief Update a Quest by finding it through a Quest File using its QUEST_ID, subheader and a value.
     * 
     *  \param quest It's the QUEST_ID saved in Quest.cs class.
	 *  \param property Its a data subheader in Quest.cs, such as: Properties, Conditions, or Fullfilled.
     *  \param variable It's the variable under a subheader.
     *  \param data It's the value assigned to the a variable inside the QUEST_ID. The data will be assigned to the variable within the property, such as, Properties, Conditions or Fullfilled.
     *  
     */
    public void UpdateQuest(string quest, string property, string variable, string data)
    {
		// property must be exactly "Properties", "Conditions" or "Fullfilled". Any other value
		// writes nothing but still runs the checks below.
		if(property == "Properties")
        	questList[quest].Properties[variable] = data;
        if (property == "Conditions")
            questList[quest].Conditions[variable] = data;
        if (property == "Fullfilled")
            questList[quest].FullfilledConditions[variable] = data;
		
		// Re-evaluates every quest, not only the one just updated.
		CheckAllConditions();
		
        if (isQuestCompleted(quest))
        {
            OnCompletedQuest(quest);
        }
    }

    /** \brief Method to check a condition by quest
     * 
     */
    bool checkCondition(string quest, string property, string data) {
        // An unknown quest, or a property with no matching condition, never counts as fulfilled.
        if (!questList.ContainsKey(quest))
            return false;

        if(!questList[quest].Conditions.ContainsKey(property))
            return false;

        // The condition is overwritten with the current property value before the bool test.
        GameData prop = questList[quest].Properties[property];
        questList[quest].Conditions[property] = prop;

        if ((bool)prop)
        {
            return true; // Condition Fullfiled!
        }

        return false;
    }

    /// <summary>
    /// Marks a condition fulfilled when its stored value compares equal (==) to the property of the
    /// same key. It never unmarks one.
    /// </summary>
    public void CheckAllConditions() {
        foreach (KeyValuePair<string, Quest> entry in questList)
        {
            Quest q = entry.Value;

            foreach (KeyValuePair<string, GameData> conditions in q.Properties) {

                // ToString returns Name, so a quest is only checked when its Name equals its
                // dictionary key. Parse keeps these equal.
                if (questList.ContainsKey(q.ToString()))
                {
                    // Checking for Quest Title
                    if (questList[q.ToString()].Conditions.ContainsKey(conditions.Key) && questList[q.ToString()].Conditions[conditions.Key] == questList[q.ToString()].Properties[conditions.Key])
                    {
                        // Quest Found!

                        questList[q.ToString()].FullfilledConditions[conditions.Key] = true;
						print("Condition " + q.Name + "." + q.Conditions[conditions.Key] + "Fullfilled!!!");
                    }

                }
            }
        }
    }

    /** \brief Checks whether a quest is too complete 
     * 
     * 
     * \param quest Its the name of the quest container the Quest File, such as "FindKeycard". This method checks if the fullfilled conditions have the same count as the conditions. When both counts are the same, the quest is considered completed.
     * 
     */
    bool isQuestCompleted(string quest) {
        // Checking whether all conditions have been complete.
        if (questList[quest].FullfilledConditions.Count == questList[quest].Conditions.Count)
            return true;
        return false;
    }

    /// <summary>
    /// Sets State only. It does not log as Quest.End does.
    /// </summary>
    void OnCompletedQuest(string quest) {
        questList[quest].State = "Completed";
    }

    void Parse()
    {
        if (questsPath == null || questsPath == string.Empty)
        {
            questsPath = Paths.ResourcesPath + Paths.QuestsPath;
        }

        // A missing file leaves the current questList untouched, because Clear runs only after
        // this check.
        if (!File.Exists(questsPath))
        {
            Debug.LogError("File not Found. Aborting.");
            return;
        }
        
        questList.Clear();

        Quest quest = null;
        string currentSubheader = "Properties";
        string _header = "Empty...";

		// Entries go to Conditions while the current subheader is "Conditions", and to Properties
		// otherwise.
		Action<string, GameData> setData = delegate (string name, GameData data)
		{
			if(currentSubheader == "Conditions")
				quest.Conditions[name] = data;
			else
				quest.Properties[name] = data;
		};

        // The quest is created only by the header callback. The subheader and data callbacks
        // dereference it, so the file must open with a quest header.
        QuestParser.ParseDataFile(
            questsPath,
			delegate(string header) {
				quest = new Quest(header);
                _header = header;
			}, 
			delegate(string subheader) {
				currentSubheader = subheader;
				// Runs on every subheader. It only sets the container labels.
				quest.Initialize();
			}, 
			delegate(string comment) {
			}, 
			delegate() {

			},
            delegate()
            {
                // Keyed by the header, which is also the quest's Name.
                questList.Add(_header, quest);
            },
            setData
            );
    }
	
	/// <summary>
	/// Private; reached through the inspector Clear button.
	/// </summary>
	private void Clear()
	{
		questsPath = string.Empty;
        questList.Clear();
    }
	
	/// <summary>
	/// Logs and returns null for an unknown quest, so callers must check the result.
	/// </summary>
	public Quest GetQuest(string quest)
	{
		if(!questList.ContainsKey(quest))
		{
			Debug.LogError("Quest " + quest + " not found");
			return null;
		}
		
        return questList[quest];
    }
}
}
