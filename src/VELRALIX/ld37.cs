using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	/// <summary>
	/// The interview game: the picked objects, the door the third pick opens, and its end.
	/// </summary>
	public class ld37 : BaseBehaviour
	{
		private static ld37 _ii = null;
		public static ld37 ii
		{
			get
			{
				if(_ii==null)
				{
					_ii = (ld37) FindObjectOfType(typeof(ld37));
				}
				return _ii;
			}
		}

		public List<BaseObject> SelectedObjects = new List<BaseObject>();
		public GameObject door;
		public Room FinalRoom;
		public Room EndingScreenRoom;
		public Canvas endingScreenCanvas;
		public Behaviour camera_effect4;
		public Text finalReviewText;
		public Text pointsText;

		/// <summary>
		/// Shows the review and points of quest "Game" and fades to the ending screen room, whose load events show its canvas.
		/// </summary>
		public void FinishGame()
		{
			DataContainer game = QuestManager.ii.questList["Game"].Properties;
			finalReviewText.text = game["FinalReview"].ToString().Trim();
			pointsText.text = game["Points"].ToString();
			SetActiveRoomFading e = new SetActiveRoomFading();
			e.room = EndingScreenRoom;
			CutsceneController.ii.StartChildCoroutine(e.IExecute());
		}
	}
}
