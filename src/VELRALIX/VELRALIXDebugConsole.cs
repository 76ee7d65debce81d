/*
 * Vexe inspector debug tools that forward to game singletons: save and load one fixed slot, toggle
 * the phablet, deliver datalogs and private messages, update quests and set object properties.
 */
using UnityEngine;
using System.Collections.Generic;

using Vexe.Runtime.Types;
using VELRALIX;

namespace VELRALIX
{
    [DefineCategory("GameState")]
	[DefineCategory("Social")]
	[DefineCategory("Inventory")]
	public class VELRALIXDebugConsole : BaseBehaviour
     {
        [Display(Seq.Vertical)]
	    [Category("Inventory")]
	    public List<Inventory.InventorySlot> InventoryItems;






	    [Show]
		[Category("GameState")]
        private void LoadGame()
        {
            // Uses the same slot name as SaveGame, so it loads the last debug save.
            SaveSystem.ii.LoadState("Savegame001");
        }

	    [Show]
		[Category("GameState")]
        private void SaveGame()
        {
			SaveSystem.ii.SaveState("Savegame001");
        }

		
		
		[Show][Category("Social")]
		public void TogglePhablet()
		{
			// The GameState flag decides whether the phablet closes or opens.
			if(GameState.ii.PHABLET_OPEN)
			{
				PhabletGUI.ii.Close();
			}
			else
			{
				PhabletGUI.ii.Open();
			}
			
		}
		
		[Show][Category("Social")]
		private void ReceiveDatalog(int index)
		{
			DataLogController.ii.ReceiveDatalog(index);
			
		}
		
		[Show][Category("Social")]
		private void ReceivePM(string ID,string mode)
		{
			PrivateMessagesController.ii.ReceivePM(ID,mode);
			
		}

        [Show][Category("Quests")]
        private void UpdateQuest(string quest, string property, string data)
        {
            QuestManager.ii.UpdateQuest(quest, property, data);
        }

        [Show][Category("Objects")]
        private void SetProperty(BaseObject obj, string prop, string value)
        {
            // The indexer adds the key if missing or overwrites its value.
            obj.Properties[prop] = value;
        }

		// Use this for initialization
		void Awake() 
		{
		

		}
    }
}
