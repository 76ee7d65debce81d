/*
 * Builds the tablet's quest list. Each OnQuestAdded message adds a button from leftButtonPrefab
 * under leftButtonPanel, labelled with the quest title. Clicking a button shows that quest's title
 * and description in the right panel. Messages are only received while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace VELRALIX
{
/** \brief Quest Tablet UI Manager class
 * 
 * This class manages the UI related to the Quest Tablet UI
 * 
 * 
 */
public class QuestTabletUIManager : BaseBehaviour {

    public GameObject leftButtonPrefab;
    public GameObject leftButtonPanel;
    public Text rightPanelTitle;
    public Text rightPanelText;

    void OnEnable()
    {
        Message<OnQuestAdded>.Add(AddQuest);
    }

    void OnDisable()
    {
        Message<OnQuestAdded>.Remove(AddQuest);
    }

    void AddQuest(OnQuestAdded e)
    {
        GameObject go = GameObject.Instantiate(leftButtonPrefab) as GameObject;        
        // Keeps the prefab's x and y but sets z to 1 before the button is reparented.
        go.GetComponent<RectTransform>().position = new Vector3(go.GetComponent<RectTransform>().position.x, go.GetComponent<RectTransform>().position.y, 1.0f);
        // The lambda captures this message's quest, so each button opens its own quest.
        go.GetComponent<Button>().onClick.AddListener(() => OnUserButtonActive(e.quest));
        go.transform.SetParent(leftButtonPanel.transform);
        go.transform.localScale = Vector3.one;
        go.gameObject.GetComponentInChildren<Text>().text = e.quest.Title;
		GameOptions.ii.UpdateFonts();
    }

    void OnUserButtonActive (Quest quest)
    {
        rightPanelText.text = quest.Description;
        rightPanelTitle.text = quest.Title;
    }

}
}
