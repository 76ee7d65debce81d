// Stand-ins for Unity UI's Selectable, Button and Slider: the example presses a button by calling
// onClick.Invoke() and moves a slider by setting value.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : Behaviour
	{
		public bool interactable = true;

		/// <summary>
		/// The Image on this object.
		/// </summary>
		public Image image
		{
			get { return GetComponent<Image>(); }
		}

		public void Select()
		{
		}
	}

	public class Button : Selectable
	{
		[System.Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		/// <summary>
		/// Stand-in: the example presses the button with onClick.Invoke().
		/// </summary>
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public float minValue;
		public float maxValue = 1f;

		public SliderEvent onValueChanged = new SliderEvent();

		float val;

		/// <summary>
		/// Kept within [minValue, maxValue]; a change invokes onValueChanged.
		/// </summary>
		public float value
		{
			get { return val; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (v == val) return;
				val = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
