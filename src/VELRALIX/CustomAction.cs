/*
 * Adds an inspected object to the interview, at most three: the narrator refuses when three are
 * chosen or this one already is, and otherwise says a random approving line. The choice then
 * raises the Game quest's SelectedObjects count, adds the object's points and review, and fills
 * its inventory slot, and the third choice unlocks and opens the door.
 */
using System.Collections;
using UnityEngine;

namespace VELRALIX
{
	public class CustomAction : Actions
	{
		public Sprite sprite_idle;
		public Sprite sprite_frame1;
		public Sprite sprite_clicked;
		public override IEnumerator ExecuteAction()
		{
			if(QuestManager.ii.questList["Game"].Properties["SelectedObjects"] == 3)
			{
				ActorSay e = new ActorSay();
				e.actor = Defaults.ii.DialoggerActors["Narrator"];
				e.message = "I have all the items I need. I should discard another item if I want to include this one on my interview.";
				yield return StartCoroutine(e.IExecute());
				yield break;
			}
			if(ld37.ii.SelectedObjects.Contains(interactiveObject))
			{
				ActorSay e = new ActorSay();
				e.actor = Defaults.ii.DialoggerActors["Narrator"];
				e.message = "I've already selected this object for my interview";
				yield return StartCoroutine(e.IExecute());
				yield break;	
			}
			ActorSay s = new ActorSay();
			s.actor = Defaults.ii.DialoggerActors["Narrator"];
			string[] msglist = {"This will be an interesting line of enquiry.",
			"Yes! This is hard hitting stuff!",
			"This will make a great interview!",
			"This is definitely going in.",
			"This is what journalism is made of."
			};
			// Random.Range with ints excludes the upper bound, so any of the five lines can be
			// picked.
			string speech = msglist[Random.Range(0,msglist.Length)];
			s.message = speech;
			yield return StartCoroutine(s.IExecute());


			QuestManager.ii.questList["Game"].Properties["SelectedObjects"] = QuestManager.ii.questList["Game"].Properties["SelectedObjects"] + 1;

			// Both lookups are keyed by the object's UniqueName, in separate quests for reviews
			// and points.
			string objReview = (string) QuestManager.ii.questList["ObjectsReviews"].Properties[interactiveObject.UniqueName];
			int objPoints = (int) QuestManager.ii.questList["ObjectsPoints"].Properties[interactiveObject.UniqueName];
			QuestManager.ii.questList["Game"].Properties["Points"] = QuestManager.ii.questList["Game"].Properties["Points"] + objPoints;
			QuestManager.ii.questList["Game"].Properties["FinalReview"] = QuestManager.ii.questList["Game"].Properties["FinalReview"].ToString() + "\n" + objReview;


			// After the third pick, the first check above refuses every later one.
			if(QuestManager.ii.questList["Game"].Properties["SelectedObjects"] == 3)
			{
				yield return CutsceneController.ii.StartCoroutine(ld37.ii.door.GetComponent<Lockable>().Unlock());
				ld37.ii.door.GetComponent<Openable>().InvertStates();
			}

			// The count was raised above, so the first pick fills slot 0 and the third fills slot
			// 2.
			int objIndex = (int) QuestManager.ii.questList["Game"].Properties["SelectedObjects"] - 1;

			ld37Inventory.ii.itemsText[objIndex].enabled = true;
			ld37Inventory.ii.itemButtons[objIndex].enabled = true;
			ld37Inventory.ii.itemButtons[objIndex].GetComponent<UnityEngine.UI.Image>().enabled = true;

			ld37Inventory.ii.itemsText[objIndex].text = interactiveObject.name;
			ld37.ii.SelectedObjects.Add(interactiveObject);
			yield return new WaitForSeconds(0.001f);
		}
	}
}
