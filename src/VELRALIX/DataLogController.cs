using UnityEngine;
using Vexe.Runtime.Types;
using System.IO;

namespace VELRALIX {
  [DefineCategory("Assigments")]
  [DefineCategory("DataLogs")]
  [DefineCategory("Debug")]
  public class DataLogController : BaseBehaviour
  {
    [Display("Parse External File")]
    [Button("Clear")]
    [Button("Parse")]
    public string datalogPath;

    [System.Serializable]
    public class DatalogsDict : SerializableDictionary<string, Datalog>
    {

    }

    #region Singleton
    private static DataLogController _ii = null;
    /// <summary>
    /// Looked up lazily with FindObjectOfType and cached; returns null while no instance is in the
    /// scene, and searches again on the next access.
    /// </summary>
    public static DataLogController ii
    {
      get
      {
        if (_ii == null)
        {
          _ii = (DataLogController)FindObjectOfType(typeof(DataLogController));
        }
        return _ii;
      }
    }
    #endregion

    public DatalogsDict datalogList;

    // Default Datalog to show if no other datalog is found.
    public Datalog defaultDatalog;

    /// <summary>
    /// Parses all Datalog information structures.
    /// </summary>
    private void Start()
    {
      Parse();
    }

    /// <summary>
    /// Receives a Datalog based on its index from the list. If no datalog was found, logs an error.
    /// </summary>
    /// <param name="index">The index in the datalog list to open.</param>
    [Show]
    public void ReceiveDatalog(int index)
    {
      // Refuses while the reader is opening, open or closing, so a new log never replaces the one
      // on screen mid-fade.
      if(DataLogGUI.ii.state != DataLogGUI.States.closed)
      {
        Debug.LogWarning("Datalog Reader Open. Aborting");
        return;
      }

      Datalog datalog = null;
      datalog = datalogList.ToKVPList().GetValueAt(index);

      if (datalog != null)
      {
        // Both DataLogGUI and Phablet listen for this message, so the log is shown in the reader
        // and added to the phablet list.
        Message.Post(new OnDatalogReceived(datalog));
      }
      else
      {
        Debug.LogError("Datalog Not found, ID: " + index);
      }
    }

    /// <summary>
    /// Receives a Datalog based on its Key in the list. If no datalog was found, logs an error.
    /// </summary>
    /// <param name="ID">The key in the datalog list to open.</param>
    [Show]
    public void ReceiveDatalog(string ID)
    {
      if (DataLogGUI.ii.state != DataLogGUI.States.closed)
      {
        Debug.LogWarning("Datalog Reader Open. Aborting");
        return;
      }

      Datalog datalog = null;

      datalogList.TryGetValue(ID, out datalog);

      if (datalog != null)
      {
        Message.Post(new OnDatalogReceived(datalog));
      }
      else
      {
        Debug.LogError("Datalog Not found, ID: " + ID);
      }
    }

    /// <summary>
    /// Receives a Datalog by itself.
    /// </summary>
    /// <param name="datalog">The Datalog to open</param>
    public void ReceiveDatalog(Datalog datalog)
    {
      if (DataLogGUI.ii.state != DataLogGUI.States.closed)
      {
        Debug.LogWarning("Datalog Reader Open. Aborting");
        return;
      }

      Message.Post(new OnDatalogReceived(datalog));
    }

    /// <summary>
    /// Parses a Datalog list document.
    /// </summary>
    public void Parse()
    {
      // If there's no path specified, set it to default path.
      if (datalogPath == null || datalogPath == string.Empty) datalogPath = Paths.ResourcesPath + Paths.DatalogsPath;

      // A relative path resolves against the working directory, the project folder in the editor.
      // A missing file returns before the list is cleared, so earlier entries are kept.
      if (!File.Exists(datalogPath))
      {
        Debug.LogError("File not Found. Aborting.");
        return;
      }

      datalogList.Clear();

      Datalog d = null;

      // All callbacks share d, so the header callback must run before any key-value pair of an
      // entry, or d is still null.
      System.Action<string, GameData> keyValuepairAction = (name, value) =>
      {
        d[name] = value;
      };

      PCParser.ParseDataFile(datalogPath,
        (header) =>
      {
        d = new Datalog();
        d["ID"] = header;
      },

      () =>
      {

      },

      () =>
      {
        // Body is converted after Add; the stored entry is the same object, so it still receives
        // the change.
        datalogList.Add(d.ID, d);
        d.Body = d.Body.Replace("\\n", "\n");
      }, keyValuepairAction);
    }

    /// <summary>
    /// Empties the Datalog list. 
    /// </summary>
    private void Clear()
    {
      // Emptying the path makes the next Parse fall back to the default file.
      datalogPath = string.Empty;
      datalogList.Clear();
    }

    /// <summary>
    /// Returns a given Datalog object based on its key. If no datalog was found, returns a default datalog.
    /// </summary>
    /// <param name="ID">The key in the data list to return from.</param>
    /// <returns>The Datalog object from the given ID</returns>
    public Datalog GetDatalog(string ID)
    {
      Datalog datalog;
      datalogList.TryGetValue(ID, out datalog);

      if (datalog == null)
      {
        // A missing ID yields defaultDatalog plus an error log instead of null.
        datalog = defaultDatalog;
        Debug.LogError("No datalog found with ID " + ID);
      }

      return datalog;
    }
  }

  /// <summary>
  /// Datalog Received Event.
  /// </summary>
  public struct OnDatalogReceived
  {
    // The Datalog that is being read.
    public Datalog Datalog;

    /// <summary>
    /// Datalog is a class, so every receiver shares the stored object; WasRead and Body edits show
    /// up in datalogList.
    /// </summary>
    public OnDatalogReceived(Datalog datalog)
    {
      this.Datalog = datalog;
    }
  }
}
