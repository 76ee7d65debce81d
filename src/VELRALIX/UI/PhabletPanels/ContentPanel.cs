/*
 * Fills the phablet's datalog tab. Each datalog gets a button in the left panel that shows its
 * title. Clicking that button copies the datalog's title, author, body and author portrait into
 * the right panel's fields. PopulateDataLogs sends a whole list through the same per-datalog path.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using VELRALIX;
using System.Collections.Generic;
using UI;


namespace VELRALIX.UI.PhabletPanels
{
    public class ContentPanel : BetterBehaviour{

        public LeftPanel leftPanel;

        public class LeftPanel
        {
            public GameObject buttonPanel;
            public GameObject buttonPrefab;

            public RightPanel rightPanel;


            [Show]
            public void addDatalog(Datalog log)
            {
                GameObject go = Instantiate(buttonPrefab) as GameObject;
                go.transform.SetParent(buttonPanel.transform);
                // The button is parented before its world z is set to 1, keeping its x and y.
                go.GetComponent<RectTransform>().position = new Vector3(
                    go.GetComponent<RectTransform>().position.x,
                    go.GetComponent<RectTransform>().position.y, 1);
                go.transform.localScale = Vector3.one;

                go.GetComponentInChildren<Text>().text = log.Title;

                // Each listener holds its own datalog, so the right panel shows the entry that was
                // clicked, not the last one added.
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    ClickedButton(log);
                });
                
            }

            public void ClickedButton(Datalog log)
            {
                rightPanel.subtitle.text = log.Title;
                rightPanel.userName.text = log.Username;
                rightPanel.body.text = log.Body;
                rightPanel.portrait.sprite = Utilities.GetUserPortrait(log.Username);
            }

            /// <summary>
            /// Writes only the quest description into the title field and leaves the datalog fields
            /// unchanged.
            /// </summary>
            public void ClickedButton(Quest quest)
            {
                rightPanel.title.text = quest.Description;
            }
        }

        public class RightPanel
        {
            public Text title;
            public Text subtitle;
            public Text userName;
            public Text body;
            public Image portrait;
        }

        [Show]
        public void PopulateDataLogs(List<Datalog> datalogList)
        {
            // Earlier buttons are not removed, so passing the same list twice adds a second button
            // for each datalog.
            foreach(Datalog datalog in datalogList)
            {
                leftPanel.addDatalog(datalog);
            }
        }
    }
}
