/*
 * Pickup that hands a datalog, chosen by dataLogID, to DataLogController when used. Start calls
 * Find, which parses the logs and copies the found one into roDatalog for display; ExecuteAction
 * gives it to the controller, disables the cube and waits until the reader closes. With
 * ExecuteInEditMode these callbacks also run in the editor.
 */
using System.Collections;
using Vexe.Runtime.Types;
using UnityEngine;

namespace VELRALIX
{	
	[ExecuteInEditMode]
	public class DataCube : Usable
	{
		public override IEnumerator ExecuteAction()
		{
			// Looked up again, because datalog is not serialized and may be null. The file is not
			// parsed again, which would reset what every datalog holds, such as WasRead.
			datalog = DataLogController.ii.GetDatalog(dataLogID);
			DataLogController.ii.ReceiveDatalog(datalog);
			Disable();
			GetComponent<Animator>().SetTrigger("Looted");
			// Keeps the action running until the datalog reader is closed, checked every 0.1
			// seconds.
			while(GameState.ii.DATALOG_READER_OPEN)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		public SpriteRenderer spriteRenderer;
		public Color32 tint;
		public Color32 DisabledTint;

		public bool isDisabled;

		void OnEnable()
		{
			spriteRenderer = GetComponent<SpriteRenderer>();
			interactiveObject = GetComponent<InteractiveObject>();
		}
		[Button("Find")]
		public string dataLogID;

		[DontSerialize]
		public Datalog datalog = null;

		[SerializeField]
		public ReadOnlyDatalog roDatalog = null;

		void Find()
		{
			DataLogController.ii.Parse();
			datalog = DataLogController.ii.GetDatalog(dataLogID);

			roDatalog = new ReadOnlyDatalog();
			roDatalog.ID = datalog.ID;
			roDatalog.Title = datalog.Title;
			roDatalog.Body = datalog.Body;
			roDatalog.Username = datalog.Username;

		}

		void Start()
		{
			Find();
		}

		void Update()
		{
			// Tint is applied every frame until Disable; after that DisabledTint is left in place.
			if(!isDisabled)
			{
				spriteRenderer.color = tint;
			}
		}

		public void Disable()
		{
			spriteRenderer.color = DisabledTint;
			GetComponent<BoxCollider2D>().enabled = false;
			isDisabled = true;
		}
	}

	[System.Serializable]
	public class ReadOnlyDatalog
	{
		[Serialize]
		public string ID;
		[Serialize]
		public string Title;
		[Paragraph]
		[Serialize]
		public string Body;
		[Serialize]
		public string Username;
	}
}
