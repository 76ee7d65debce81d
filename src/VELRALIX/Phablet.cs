using System;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace VELRALIX
{
  [Serializable]
  public class PrivateMessage : SerializableDictionary<String, GameData> { }

  /// <summary>
  /// A controller for the phablet.
  /// </summary>
  [DefineCategory("Assignations")]
  public class Phablet : BaseBehaviour
  {
    #region Singleton

    /// <summary>
    /// Singleton
    /// </summary>
    private static Phablet _ii = null;
    public static Phablet ii
    {
      get
      {
        if (_ii == null)
        {
          _ii = (Phablet)FindObjectOfType(typeof(Phablet));
        }
        return _ii;
      }
    }
    #endregion

    #region [Phablet Dictionaries]
    [Serializable]
    public class PrivateMessagesDic : SerializableDictionary<string, PrivateMessage> { }
    #endregion

    #region Class Fields

    [Category("Assignations")]
    public PhabletGUI gui;

    public List<Datalog> dataLogList;

    [PerKey("HideHeader")]
    public PrivateMessagesDic Inbox;

    public List<Quest> questList;

    #endregion

    #region Enable | Disable

    /// <summary>
    /// Phablet and PmUIPopulator both listen for OnPMReceived; this one stores every PM, including
    /// the NOTIFYONLY ones PmUIPopulator skips.
    /// </summary>
    private void OnEnable()
    {
      // A new PM has been received, decide whether to view it or not.
      Message<OnPMReceived>.Add(AddPM);

      // A new datalog has been received, open it!
      Message<OnDatalogReceived>.Add(AddDataLog);

      Message<OnQuestAdded>.Add(AddQuest);
    }

    private void OnDisable()
    {
      Message<OnPMReceived>.Remove(AddPM);
      Message<OnDatalogReceived>.Remove(AddDataLog);
      Message<OnQuestAdded>.Remove(AddQuest);
    }

    #endregion

    #region Class Methods - Phablet

    /// <summary>
    /// Adds a datalog to the phablet's inbox.
    /// </summary>
    /// <param name="e">The datalog containing message.</param>
    public void AddDataLog(OnDatalogReceived e)
    {
      Datalog dl = e.Datalog;
      // Rewrites the shared object's Body in place; repeating the replace on an already converted
      // body changes nothing.
      dl.Body = dl.Body.Replace("\\n", "\n");
      dataLogList.Add(dl);

      // A log received twice gets a second list entry and a second button.
      gui.Datalogs.contentPanel.leftPanel.addDatalog(dl);

      Debug.Log(dl.ID + " added to the phablet datalog lists.");
    }

    /// <summary>
    /// Adds a quest to the phablet's inbox.
    /// </summary>
    /// <param name="e">The quest containing message.</param>
    public void AddQuest(OnQuestAdded e)
    {
      Quest q = e.quest;
      questList.Add(q);
    }

    /// <summary>
    /// Adds a PM to the phablet's inbox.
    /// </summary>
    /// <param name="e">The PM containing message.</param>
    private void AddPM(OnPMReceived e)
    {
      // Create the <Name, PM List> pair if it doesn't exist.
      if (!Inbox.ContainsKey(e.Username)) Inbox.Add(e.Username, new PrivateMessage());

      // Check to see if this PM has already been seen.
      if (Inbox[e.Username].ContainsKey(e.ID))
      {
        // The first body for a given username and ID wins; repeats are logged and dropped.
        Debug.LogWarning("PM Already received : " + e.ID);
        return;
      }

      // Add the missing PM
      Inbox[e.Username][e.ID] = e.Body;
    }
    #endregion


  }
}
