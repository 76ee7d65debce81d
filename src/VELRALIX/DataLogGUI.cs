using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace VELRALIX
{
  [DefineCategory("Assigments")]
  public class DataLogGUI : BaseBehaviour
  {
    #region Singleton
    private static DataLogGUI _ii = null;
    public static DataLogGUI ii
    {
      get
      {
        if (_ii == null)
        {
          _ii = (DataLogGUI)FindObjectOfType(typeof(DataLogGUI));
        }
        return _ii;
      }
    }
    #endregion

    #region Class Fields

    [Category("Assigments")]
    public CutsceneCamera cutsceneCamera;

    [Category("Assigments")]
    public Canvas canvas;

    [Category("Assigments")]
    public CanvasGroup canvasGroup;

    [Category("Assigments")]
    public Text titleField;

    [Category("Assigments")]
    public Text subtitleField;

    [Category("Assigments")]
    public Text bodyField;

    [Category("Assigments")]
    public Text usernameField;

    [Category("Assigments")]
    public Image portraitField;

    /// <summary>
    /// States step closed, opening, open, closing, closed. Each fade lasts animationSpeed seconds:
    /// at 0.5 and 60 fps t grows by about 0.033 per frame, about 30 frames. Outside play mode the
    /// fade is skipped.
    /// </summary>
    public States state = States.closed;

    /// <summary>
    /// The animation speed for the transition.
    /// </summary>
    [fSlider(0f, 5f)]
    public float animationSpeed;

    /// <summary>
    /// Datalog States.
    /// </summary>
    public enum States
    {
      // Datalog screen is closed
      closed,

      // Datalog screen is opening.
      opening,

      // Datalog screen is open.
      open,

      // Datalog screen is closing.
      closing
    }
    #endregion

    #region Enable | Disable
    private void OnEnable()
    {
      // Subscribed only while enabled; datalogs posted while this object is disabled are not
      // shown.
      Message<OnDatalogReceived>.Add(ShowDatalog);
    }

    private void OnDisable()
    {
      Message<OnDatalogReceived>.Remove(ShowDatalog);
    }
    #endregion

    #region Class Methods
    /// <summary>
    /// Refreshes the datalog information.
    /// If a packaged datalog is ready to be read, the datalog is opened and updated.
    /// </summary>
    /// <param name="e">The message that was received, containing the datalog</param>
    private void ShowDatalog(OnDatalogReceived e)
    {
      // Fields are filled, and the datalog marked read, only when Open has opened the reader:
      // it refuses while the phablet is open.
      Open(e.Datalog);
      if (state != States.closed) UpdateDatalog(e.Datalog);
    }

    /// <summary>
    /// Opens the Datalog screen.
    /// </summary>
    [Show]
    public void Open(Datalog datalog)
    {
      // Open works only from closed and Close only from open; IOpen sets opening before its first
      // yield, so a second call in the same frame returns here.
      if (state != States.closed) return;

      // The reader and the phablet exclude each other through these GameState flags.
      if (GameState.ii.PHABLET_OPEN || GameState.ii.DATALOG_READER_OPEN) return;

      // Set before the fade starts and cleared only after the closing fade ends, so the phablet
      // cannot open during either transition.
      GameState.ii.DATALOG_READER_OPEN = true;

      // Enable the cutscene camera override.
      cutsceneCamera.Enable(gameObject);

      // Enable the Datalog GUI
      canvas.enabled = true;

      // Start the screen opening animation.
      StartCoroutine(IOpen());
    }

    /// <summary>
    /// Closes the Datalog screen.
    /// </summary>
    [Show]
    public void Close()
    {
      if (state != States.open) return;

      // Start the screen closing animation.
      StartCoroutine(IClose());
    }

    /// <summary>
    /// Updates the Datalog Information.
    /// </summary>
    /// <param name="datalog">The Datalog to pull information from.</param>
    public void UpdateDatalog(Datalog datalog)
    {
      // Update the fields with data from the datalog.
      titleField.text = datalog.Title;
      usernameField.text = datalog.Username;
      // Turns the two-character sequence backslash-n into a newline; bodies already converted are
      // left unchanged.
      bodyField.text = datalog.Body.Replace("\\n", "\n");
      portraitField.sprite = Utilities.GetUserPortrait(datalog.Username);

      // Mark the datalog as read.
      datalog.WasRead = true;
    }
    #endregion

    #region Coroutines
    /// <summary>
    /// Screen opening coroutine. Changes screens alpha to 1 (fully opaque).
    /// </summary>
    /// <returns>Yield the fade to alpha 1 and return to normal control flow.</returns>
    private IEnumerator IOpen()
    {
      // Set the datalog state to opening.
      state = States.opening;

      // Only if the application is running...
      if (Application.isPlaying)
        // Perform a fade to alpha 1, with a designated animation speed.
        yield return StartCoroutine(FadeTo(1, animationSpeed));

      // Notify that the datalog has been opened.
      Debug.Log("DataLog Opened");

      // Set the datalog state to open.
      state = States.open;
    }

    /// <summary>
    /// Screen closing coroutine. Changes screens alpha to 0 (fully transparent).
    /// </summary>
    /// <returns>Yield the fade to alpha 0 and return to normal control flow.</returns>
    private IEnumerator IClose()
    {
      // Set the datalog state to closing.
      state = States.closing;

      // Only if the application is running...
      if (Application.isPlaying)
        // Perform a fade to alpha 0, with a designated animation speed.
        yield return StartCoroutine(FadeTo(0, animationSpeed));

      // Notify that the datalog has been closed.
      Debug.Log("DataLog Closed");

      // Set the datalog state to closed.
      state = States.closed;
      GameState.ii.DATALOG_READER_OPEN = false;

      // Turn off the canvas
      canvas.enabled = false;

      // Disable the cutscene camera override.
      cutsceneCamera.Disable(gameObject);
    }

    /// <summary>
    /// Changes the datalog canvas group's alpha.
    /// </summary>
    /// <param name="aValue">The value to reach.</param>
    /// <param name="aTime">The animation time.</param>
    /// <returns>Yield the completion of the effect and return to normal control flow.</returns>
    private IEnumerator FadeTo(float aValue, float aTime)
    {
      // The current alpha of the canvas group
      float alpha = canvasGroup.alpha;

      // Interpolation t value;
      float t = 0.0f;

      // While t is less than 1.
      while (t < 1.0f)
      {
        // Lerp the alpha from one color to the next.
        float newColor = Mathf.Lerp(alpha, aValue, t);

        // Set the canvas group alpha to match the lerped color.
        canvasGroup.alpha = newColor;

        // For the rest of this iteration, return null.
        yield return null;

        // Increment t.
        t += Time.deltaTime / aTime;
      }

      // Set the alpha to its final value.
      canvasGroup.alpha = aValue;
    }


    #endregion
  }
}
