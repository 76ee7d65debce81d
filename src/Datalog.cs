using System;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using VELRALIX;

/// <summary>
/// Datalog Data Structure.
/// </summary>
[Serializable]
public class Datalog : DataContainer
{
  #region Constructors
  /// <summary>
  /// Constructor
  /// </summary>
  public Datalog()
  {
    // Parse overwrites this placeholder ID with the entry header.
    this.ID = "NewDatalog";
  }

  /// <summary>
  /// Constructor
  /// </summary>
  /// <param name="id">Datalog ID</param>
  /// <param name="title">Datalog Title</param>
  /// <param name="body">Datalog Body</param>
  /// <param name="userName">Datalog Author Username</param>
  public Datalog(string id, string title, string body, string userName)
  {
    this.ID = id;
    this.Title = title;
    this.Body = body;
    this.Username = userName;
  }
  #endregion

  #region Properties
  /// <summary>
  /// Datalog ID.
  /// A datalog ID is a unique name that identifies the datalog.
  /// </summary>
  [Serialize]
  public string ID
  {
    get
    {
      // These properties are views over DataContainer keys; Parse writes each file field under its
      // own name, so the file must use these exact key names.
      return ((string)this["ID"]);
    }
    set
    {
      this["ID"] = value;
    }
  }

  /// <summary>
  /// Datalog Title.
  /// </summary>
  [Serialize]
  public string Title
  {
    get
    {
      return ((string)this["Title"]);
    }
    set
    {
      this["Title"] = value;
    }
  }

  /// <summary>
  /// Datalog Body.
  /// </summary>
  [Serialize]
  public string Body
  {
    get
    {
      return ((string)this["Body"]);
    }
    set
    {
      this["Body"] = value;
    }
  }

  /// <summary>
  /// Datalog Username.
  /// The Username of the author.
  /// </summary>
  [Serialize]
  public string Username
  {
    get
    {
      return ((string)this["Username"]);
    }
    set
    {
      this["Username"] = value;
    }
  }

  /// <summary>
  /// The Datalog was read.
  /// </summary>
  [Serialize]
  public bool WasRead
  {
    get
    {
      // The key is lowercase "wasRead", unlike the property name, so data for this field must use
      // that spelling.
      return ((bool)this["wasRead"]);
    }
    set
    {
      this["wasRead"] = value;
    }
  }
  #endregion

  #region Overrides
  /// <summary>
  /// Custom to string method.
  /// Displays the Datalog ID and Title.
  /// </summary>
  /// <returns></returns>
  public override string ToString()
  {
    return this.ID + " | " + Title;
  }
  #endregion
}
