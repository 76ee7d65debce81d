/*
 * Saves and restores the positions and states of scene objects, and the active room, as JSON in
 * Application.persistentDataPath under the given name plus ".dat". SaveState snapshots
 * Defaults.ii.interactiveObjects and RoomManager.ii.ActiveRoom into saveGameData, then writes the
 * file. LoadState reads the file back and starts ILoadGameData. ILoadGameData switches rooms and
 * reapplies positions and states by unique name. The Serialized classes below are the plain
 * records JsonUtility writes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace VELRALIX
{
/** \brief SaveSystem class.
 * 
 * Saves and loads the position and state of the scene's objects
 * together with the active room.
 * 
 */
public class SaveSystem : MonoBehaviour
{
    /// <summary>
    /// Cached on the first ii access that finds a SaveSystem in the scene. While none exists,
    /// FindObjectOfType returns null and the search repeats on every access.
    /// </summary>
    static SaveSystem _ii = null;
    public static SaveSystem ii {
        get {
            if (_ii == null) {
                _ii = (SaveSystem)FindObjectOfType(typeof(SaveSystem));
            }
            return _ii;
        }
    }
	
	/// <summary>
	/// Reused as a buffer: SaveGameData clears its object list and refills it before each save.
	/// </summary>
	public SavedGameData saveGameData = new SavedGameData();

	/// <summary>
	/// Saves the Game State only.
	/// </summary>
    public void SaveState(string filename) {
        // Get every and all Objects that have an interactive scene
        SaveGameData();

        // Saves only the State of the Interactive Objects. If a saved file already exists, it will be overwritten
		StreamWriter file = File.CreateText(Application.persistentDataPath + "/" + filename + ".dat");

		// JsonUtility writes only public or serialized fields, so the private isInteractiveObject
		// on SerializedVELRALIXBaseObject is not stored; the nested interactiveObject flag is what
		// load reads.
		file.Write(JsonUtility.ToJson(saveGameData));
		file.Close();
    }
	
	/// <summary>
	/// Loads the Game State only.
	/// </summary>
    public void LoadState(string filename) {

        // Can be used to test if a saved game file exists
        if (File.Exists(Application.persistentDataPath + "/" + filename + ".dat")) {
            // When the file is missing, LoadState does nothing and reports nothing.
            StreamReader file = File.OpenText(Application.persistentDataPath + "/" + filename + ".dat");
            SavedGameData data = JsonUtility.FromJson<SavedGameData>(file.ReadToEnd());
            file.Close();

            StartCoroutine(ILoadGameData(data));
        }
    }

    public IEnumerator ILoadGameData (SavedGameData data) {

        // Looks the room up by the name SaveGameData took from RoomManager.ii.ActiveRoom.roomName.
        Room loadedRoom = Defaults.ii.Rooms[data.ActiveRoom.uniqueName];
        // Not yielded on, so the object loop below runs as soon as ISetActiveRoom reaches its
        // first yield, not after it finishes.
        StartCoroutine(RoomManager.ii.ISetActiveRoom(loadedRoom, true));

        foreach (SerializedVELRALIXBaseObject obj in data.SerializedObjects) {

            // Never Save Prefabs or Non-Interactive Objects
            if (obj.UniqueName == null || obj.UniqueName == string.Empty)
                continue;

            // Objects are matched by UniqueName and placed back at their saved world position.
            BaseObject baseObject = Defaults.ii.interactiveObjects[obj.UniqueName];
            baseObject.gameObject.transform.position = new Vector3(obj.position_x, obj.position_y, obj.position_z);
            
            // Only entries saved with an InteractiveObject component get their state reapplied
            // through SwitchState.
            if (obj.interactiveObject.isInteractiveObject) {
                InteractiveObject iObj = Defaults.ii.interactiveObjects[obj.UniqueName].GetComponent<InteractiveObject>();
                iObj.SwitchState(obj.interactiveObject.State);
            }
        }

        // All restoring above happens in the coroutine's first step; this short wait only ends it.
        yield return new WaitForSeconds(0.01f);        
    }

    /// <summary>
    /// Records the world position of every entry in Defaults.ii.interactiveObjects, plus its State
    /// when an InteractiveObject component is present. Entries without one keep the flag false, so
    /// load skips their state.
    /// </summary>
    void SaveGameData() {

        saveGameData.Clear();

        foreach (BaseObject entry in Defaults.ii.interactiveObjects.Values) {

            SerializedVELRALIXBaseObject ent = new SerializedVELRALIXBaseObject();
            // Always created, so load can read interactiveObject.isInteractiveObject for every
            // entry.
            ent.interactiveObject = new SerializedVELRALIXInteractiveObject();

            ent.UniqueName = entry.UniqueName;

            ent.position_x = entry.gameObject.transform.position.x;
            ent.position_y = entry.gameObject.transform.position.y;
            ent.position_z = entry.gameObject.transform.position.z;

            // Unity's implicit bool on a component is true only when the component exists.
            if (entry.GetComponent<InteractiveObject>()) {
                ent.interactiveObject.isInteractiveObject = true;

                InteractiveObject interactiveObject = entry.GetComponent<InteractiveObject>();

                ent.interactiveObject.State = interactiveObject.State;
            }

            saveGameData.SerializedObjects.Add(ent);
        }

        SerializedVELRALIXRoom room = new SerializedVELRALIXRoom();
        room.uniqueName = RoomManager.ii.ActiveRoom.roomName;
        saveGameData.ActiveRoom = room;
    }

    void SaveInteractiveObjects() {

    }

}

/// <summary>
/// Root record of a .dat file. Clear empties only the object list; ActiveRoom is replaced on each
/// save.
/// </summary>
[System.Serializable]
public class SavedGameData {
    public SerializedVELRALIXRoom ActiveRoom;
    public List<SerializedVELRALIXBaseObject> SerializedObjects;

    public void Clear() {
        SerializedObjects.Clear();
    }
}

/// <summary>
/// One saved object: its lookup key, its world position and its interactive data.
/// </summary>
[System.Serializable]
public class SerializedVELRALIXBaseObject {
    public string UniqueName;
	private bool isInteractiveObject;
    public SerializedVELRALIXInteractiveObject interactiveObject;

    public float position_x;
    public float position_y;
    public float position_z;
}

// Used by SavedGameData
[System.Serializable]
public class SerializedVELRALIXInteractiveObject {

    /// <summary>
    /// Set to true only by SaveGameData, when the object has an InteractiveObject; it gates
    /// SwitchState on load.
    /// </summary>
    public bool             isInteractiveObject = false;
	
    public ObjectStates     State;
    public SerializedVELRALIXActor            Actor;
    public SerializedVELRALIXDialogue         Dialogue;
    public SerializedUAENPC              NPC;
    public SerializedVELRALIXRoom             Room;

    // Examinable holds Description
    public SerializedVELRALIXExaminable       Examinable;

    // Usable has effectsData and related children
    public SerializedVELRALIXUsable           Usable;
    
    // Implies that a Object is Usable so :
    public SerializedVELRALIXOpenable         Openable;
    public SerializedVELRALIXContainer        Container;
    public SerializedVELRALIXLockable         Lockable;
    public SerializedVELRALIXTalkable         Talkable;
    public SerializedVELRALIXExit             Exit;

    // Those are mutually exclusive
    public SerializedVELRALIXTakeable         Takeable;
    public SerializedVELRALIXCombinable       Combinable;
}

/// <summary>
/// uniqueName holds the room name that ILoadGameData looks up in Defaults.ii.Rooms.
/// </summary>
[System.Serializable]
public class SerializedVELRALIXRoom {
    public bool isRoom = false;
    public string uniqueName;
}


[System.Serializable]
public class SerializedVELRALIXActor {
    public bool isActor = false;
}

[System.Serializable]
public class SerializedUAENPC {
    public bool isNPC = false;
}

[System.Serializable]
public class SerializedVELRALIXExaminable {
    public bool isExaminable = false;
}

[System.Serializable]
public class SerializedVELRALIXUsable {
    public bool isUsable = false;
}

[System.Serializable]
public class SerializedVELRALIXOpenable {
    public bool isOpenable = false;
}

[System.Serializable]
public class SerializedVELRALIXContainer {
    public bool isContainer = false;
}

[System.Serializable]
public class SerializedVELRALIXLockable {
    public bool isLockable = false;
}

[System.Serializable]
public class SerializedVELRALIXTalkable {
    public bool isTakeable = false;
}

[System.Serializable]
public class SerializedVELRALIXExit {
    public bool isExit = false;
}

[System.Serializable]
public class SerializedVELRALIXTakeable {
    public bool isTakeable = false;
}

[System.Serializable]
public class SerializedVELRALIXCombinable {
    public bool isCombinable = false;
}

[System.Serializable]
public class SerializedVELRALIXDialogue {
    public bool isDialogue = false;
    public string startNodeID;
}
}
