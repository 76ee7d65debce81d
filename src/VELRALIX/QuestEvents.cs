/*
 * Three game events that act on a quest looked up by name through QuestManager: QuestUpdate adds a
 * description line, QuestStart starts the quest, and QuestEnd ends it. Each one skips its action
 * when the lookup returns null, and each sets isDone before a 0.1 s wait.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX{

	[Serializable]
	public class QuestUpdate : GameEvent
	{
		
		[Serialize]
		public string quest;
		[Serialize]
		public string text;

		public QuestUpdate()
		{
			// With these defaults, an unedited event looks up a quest named "null" and only logs
			// that it is missing.
			quest = "null";
			text = "null";
		}

		public override void Execute()
		{
			
		}

		public override IEnumerator IExecute()
		{
			if(QuestManager.ii.GetQuest(quest) != null)
			{
				
				QuestManager.ii.GetQuest(quest).AddDescription(text);
			}else{
				Debug.Log("Quest "+quest+"does not extists.");
			}

			isDone = true;

			yield return new WaitForSeconds(0.1f);

		}
	}

	[Serializable]
	public class QuestStart : GameEvent
	{
		public string quest;
		
		public QuestStart()
		{

		}
		
		public override void Execute()
		{

		}

		public override IEnumerator IExecute()
		{
			
			if(QuestManager.ii.GetQuest(quest) != null)
			{
				QuestManager.ii.GetQuest(quest).Start();
			}

			isDone = true;

			yield return new WaitForSeconds(0.1f);

		}
	}

	[Serializable]
	public class QuestEnd : GameEvent
	{
		public string quest;
		
		public QuestEnd()
		{

		}
		
		public override void Execute()
		{
			if(QuestManager.ii.GetQuest(quest) != null)
				QuestManager.ii.GetQuest(quest).End();
			isDone = true;
		}

		/// <summary>
		/// QuestEnd keeps its work in Execute and the coroutine simply calls it, while the other
		/// two events leave Execute empty.
		/// </summary>
		public override IEnumerator IExecute()
		{
			Execute();
			yield return new WaitForSeconds(0.1f);
		}
	}
}
