/*
 * Builds the phablet's private-message screen from message events. Each new sender gets a button
 * in the left column, and each message becomes an entry in the right column. The two dictionaries
 * are keyed by username and kept in step: the left one holds the sender's button and the right one
 * holds that sender's entries. Clicking a sender button calls OnUserButtonActive, which hides the
 * previous sender's entries and shows the clicked sender's, so only one sender's messages are
 * visible at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Serialization.Formatters.TypeSerializers;
using Vexe.Runtime.Types;
using DG.Tweening;

namespace VELRALIX
{
  [DefineCategory("Assigments")]
  public class PmUIPopulator : BaseBehaviour
  {
    #region Singleton

    /// <summary>
    /// Singleton
    /// </summary>
    private static PmUIPopulator _ii = null;
    public static PmUIPopulator ii
    {
      get
      {
        if (_ii == null)
        {
          _ii = (PmUIPopulator)FindObjectOfType(typeof(PmUIPopulator));
        }
        return _ii;
      }
    }
    #endregion

    #region [Dictionaries]

    [Serializable]
    public class LeftPanelDict : SerializableDictionary<string, Button> {}

    [Serializable]
    public class RightPanelDict : SerializableDictionary<string, List<GameObject>> {}

    #endregion

    #region Class Fields

    public VerticalLayoutGroup leftButtonPanel;

    public GameObject leftButtonPrefab;

    public VerticalLayoutGroup rightButtonPanel;

    public GameObject rightButtonPrefab;

    public Sprite portrait;

    public Text body;

    public LeftPanelDict leftPanelDict;
    public RightPanelDict rightPanelDict;

    private string CurrentUsername;
    #endregion

    #region Enable | Disable
    private void OnEnable()
    {
      Message<OnPMReceived>.Add(AddInboxPM);
    }

    private void OnDisable()
    {
      Message<OnPMReceived>.Remove(AddInboxPM);
    }
    #endregion

    #region Class Methods
    private void AddInboxPM(OnPMReceived e)
    {
      // If a PM with the mode "NOTIFYONLY" was received, don't index it, it was a one-notification-only PM.
      if (e.Mode == "NOTIFYONLY") return;

      // A sender counts as new when it has no right-panel list yet. This branch creates both its
      // button and its empty list, so later messages from the same sender only add entries.
      if (!rightPanelDict.ContainsKey(e.Username))
      {
          GameObject go = Instantiate(leftButtonPrefab) as GameObject;
          // Keeps x and y but sets world z to 1; the same step is repeated for each message entry
          // below.
          go.GetComponent<RectTransform>().position = new Vector3(
              go.GetComponent<RectTransform>().position.x,
              go.GetComponent<RectTransform>().position.y, 1);
          // The lambda captures this event's username, so each sender button selects its own
          // sender.
          go.GetComponent<Button>().onClick.AddListener(() => { OnUserButtonActive(e.Username); });
          leftPanelDict[e.Username] = go.GetComponent<Button>();
          go.transform.SetParent(leftButtonPanel.transform);
          go.transform.localScale = Vector3.one;
          go.GetComponentInChildren<Text>().text = e.Username;

          rightPanelDict.Add(e.Username, new List<GameObject>());
      }

      GameObject gl = Instantiate(rightButtonPrefab) as GameObject;
      gl.GetComponent<RectTransform>().position = new Vector3(
              gl.GetComponent<RectTransform>().position.x,
              gl.GetComponent<RectTransform>().position.y, 1);
      gl.transform.SetParent(rightButtonPanel.transform);
      gl.transform.localScale = Vector3.one;
      gl.GetComponentInChildren<Text>().text = e.Body;
      gl.transform.Find("Panel/Portrait").GetComponent<Image>().sprite = Utilities.GetUserPortrait(e.Username);

      rightPanelDict[e.Username].Add(gl);
      // New entries start hidden unless their user's messages are shown; the others are shown
      // when OnUserButtonActive selects their user.
      gl.SetActive(e.Username == CurrentUsername);

      GameOptions.ii.UpdateFonts();
    }

    public void OnTabActive()
    {
    }

    /// <summary>
    /// Selects and locks the clicked button, unlocks and hides the previous sender, then shows
    /// every entry of the new one. The username must already be a key in both dictionaries, or the
    /// lookups throw KeyNotFoundException. Clicking the current sender again leaves its button
    /// interactable, because the unlock of the previous sender runs after the lock.
    /// </summary>
    public void OnUserButtonActive(string username)
    {
      leftPanelDict[username].Select();

      leftPanelDict[username].interactable = false;

      // CurrentUsername is null until the first selection, so nothing is hidden that time.
      if (CurrentUsername != null)
      {
          leftPanelDict[CurrentUsername].interactable = true;
          foreach (GameObject button in rightPanelDict[CurrentUsername])
          {
            button.SetActive(false);
          }
      }

      CurrentUsername = username;
      foreach (GameObject button in rightPanelDict[username])
      {
        button.SetActive(true);
      }

      Debug.Log(username);
    }
    #endregion
  }
}
