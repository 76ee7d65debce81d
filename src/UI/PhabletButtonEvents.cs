/*
 * Shifts a button's child label sideways while the pointer is over the button and puts it back
 * when the pointer leaves, by changing only the x of the label's lower-left offset.
 */
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;


  namespace UI
  {
    public class PhabletButtonEvents : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
      public Text buttonText;
      public RectTransform textRectTransform;
      public float HighlightMargin;
      private float InitialHighlightMargin;

      private void Awake()
      {
        // Both references are looked up here, replacing any inspector values, and the first child
        // Text found is the one moved.
        buttonText = GetComponentInChildren<Text>();
        textRectTransform = buttonText.GetComponent<RectTransform>();
        // HighlightMargin is an absolute offset, not an added amount, so exit restores this value
        // captured at start.
        InitialHighlightMargin = textRectTransform.offsetMin.x;
      }

      public void OnPointerEnter(PointerEventData eventData)
      {
        textRectTransform.offsetMin = new Vector2(HighlightMargin , textRectTransform.offsetMin.y);
      }

      public void OnPointerExit(PointerEventData eventData)
      {
        textRectTransform.offsetMin = new Vector2(InitialHighlightMargin, textRectTransform.offsetMin.y);
      }
    }
  }
