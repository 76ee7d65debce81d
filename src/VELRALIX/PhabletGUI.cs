using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using VELRALIX.UI.PhabletPanels;
using VELRALIX_Plugins.DIALOG_SYSTEM;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace VELRALIX
{
  [DefineCategory("Assigments")]
  public class PhabletGUI : BaseBehaviour
  {
    #region Singleton
    private static PhabletGUI _ii = null;
    public static PhabletGUI ii
    {
      get
      {
        if (_ii == null)
        {
          _ii = (PhabletGUI)FindObjectOfType(typeof(PhabletGUI));
        }
        return _ii;
      }
    }
    #endregion


    #region Class Fields

    #region Inspector Assign
    [Category("Assigments")]
    public Phablet phablet;

    [Category("Assigments")]
    public QuestTabletUIManager questTabletManager;

    [Category("Assigments")]
    public CutsceneCamera cutsceneCamera;

    [Category("Assigments")]
    public Canvas canvas;

    [Category("Assigments")]
    public CanvasGroup canvasGroup;

    [Category("Assigments")]
    public PhabletCategory LoginScreen;

    [Category("Assigments")]
    public PhabletCategory Quests;

    [Category("Assigments")]
    public PhabletCategory Datalogs;

    [Category("Assigments")]
    public PhabletCategory Inbox;

    [Category("Assigments")]
    public PhabletCategory Game;
    #endregion

    private PhabletCategory activeCategory;

    #region UI Categories
    [Serializable]
    public class PhabletCategory
    {
      public Button mainMenuButton;
      public CanvasGroup canvasGroup;
      public ContentPanel contentPanel;
    }
    #endregion

    /// <summary>
    /// The animation speed for the transition.
    /// </summary>
    [fSlider(0f, 5f)]
    public float animationSpeed;

    /// <summary>
    /// Phablet States.
    /// </summary>
    public enum States
    {
      // Phablet is closed.
      closed,

      // Phablet is opening
      opening,

      // Phablet is open.
      open,

      // Phablet is closing.
      closing
    }

    public States state = States.closed;
    #endregion

    #region Main Menu Buttons for Debugging
    /// <summary>
    /// The inspector buttons call Paginate1 to Paginate4, which switch to Quests, Datalogs, Inbox
    /// and Game.
    /// </summary>
    [Button(3, "Paginate3", "3")]
    [Button(1, "Paginate1", "1")]
    [Button(2, "Paginate2", "2")]
    [Button(4, "Paginate4", "4")]
    public int ChangeMenu;
    #endregion

    private void Paginate1()
    {
      MainMenuButtonPressed(Quests);
    }
    private void Paginate2()
    {
      MainMenuButtonPressed(Datalogs);
    }
    private void Paginate3()
    {
      MainMenuButtonPressed(Inbox);
    }
    private void Paginate4()
    {
      MainMenuButtonPressed(Game);
    }

    // Use this for initialization
    void Start ()
    {
      Close();

      // The login screen is shown first; IClose returns to it, so every reopen starts there.
      MainMenuButtonPressed(LoginScreen);

      Quests.mainMenuButton.onClick.AddListener(() => { MainMenuButtonPressed(Quests); });

      Datalogs.mainMenuButton.onClick.AddListener(() => { MainMenuButtonPressed(Datalogs); });

      Inbox.mainMenuButton.onClick.AddListener(() => { MainMenuButtonPressed(Inbox); });

      Game.mainMenuButton.onClick.AddListener(() => { MainMenuButtonPressed(Game); });

      // GameOptions read the settings file in Awake: the sliders show them and their handlers apply them.
      UpdateSliders();
    }

    private void MainMenuButtonPressed(PhabletCategory cat)
    {
      // The previous category is hidden before the new one is shown, so only one canvas group
      // takes input.
      if(activeCategory != null) HidePhabletCategory(activeCategory);

      ShowPhabletCategory(cat);

      activeCategory = cat;

      if (cat == Inbox) PmUIPopulator.ii.OnTabActive();
    }

    private void HidePhabletCategory(PhabletCategory cat)
    {
      if(activeCategory.mainMenuButton != null) activeCategory.mainMenuButton.interactable = true;

      // Alpha 0 alone would still let the group catch clicks, so raycasts and interaction are
      // turned off too.
      activeCategory.canvasGroup.alpha = 0;
      activeCategory.canvasGroup.blocksRaycasts = false;
      activeCategory.canvasGroup.interactable = false;
    }

    private void ShowPhabletCategory(PhabletCategory cat)
    {
      // The active tab's button is made non-interactable so it cannot be pressed again; hiding
      // re-enables it. Categories without a button are allowed.
      if (cat.mainMenuButton != null) cat.mainMenuButton.interactable = false;

      cat.canvasGroup.alpha = 1;
      cat.canvasGroup.blocksRaycasts = true;
      cat.canvasGroup.interactable = true;
    }

    #region Class Methods

    /// <summary>
    /// Opens the phablet screen.
    /// </summary>
    [Show]
    public void Open()
    {
      // Each guard returns before any state changes; PHABLET_OPEN and the camera override are only
      // set once all guards pass.
      if (GameState.ii.EXAMINE_ZOOM) return;

      // Dont allow opening if CLOSE_UP state.
      if (GameState.ii.CLOSE_UP) return;

      // Don't open if datalog is already open.
      if (GameState.ii.DATALOG_READER_OPEN) return;

      // If the datalog reader is already open, close it first!
      if (GameState.ii.DATALOG_READER_OPEN) DataLogGUI.ii.Close();

      // Only open if phablet is closed.
      if (state != States.closed) return;

      // Notify the game state that the phablet is opening.
      GameState.ii.PHABLET_OPEN = true;

      // Enable the cutscene camera override.
      cutsceneCamera.Enable(gameObject);

      // Enable the phablet GUI
      canvas.enabled = true;

      // Start the opening animation.
      StartCoroutine(IOpen());
    }

    /// <summary>
    /// Closes the screen.
    /// </summary>
    [Show]
    public void Close()
    {
      // Only from open; calls made during opening or closing are ignored.
      if (state != States.open) return;

      // Start the closing animation.
      StartCoroutine(IClose());

      // Options are saved as soon as closing starts, not after the fade, so settings changes are
      // persisted on every close.
      GameOptions.ii.SaveOptions();
    }
    #endregion

    #region Coroutines
    /// <summary>
    /// Screen opening coroutine. Changes screens alpha to 1 (fully opaque).
    /// </summary>
    /// <returns>Yield the fade to alpha 1 and return to normal control flow.</returns>
    private IEnumerator IOpen()
    {
      // Set the phablet state to opening.
      state = States.opening;

      // Only if the application is running...
      if (Application.isPlaying)
        // Perform a fade to alpha 1, with a designated animation speed.
        yield return StartCoroutine(FadeTo(1, animationSpeed));

      // Notify that the phablet has been opened.
      Debug.Log("Phablet Opened");

      // Set the phablet state to open.
      state = States.open;
    }

    /// <summary>
    /// Screen closing coroutine. Changes screens alpha to 0 (fully transparent).
    /// </summary>
    /// <returns>Yield the fade to alpha 0 and return to normal control flow.</returns>
    private IEnumerator IClose()
    {
      // Set the phablet state to closing.
      state = States.closing;

      // Only if the application is running...
      if (Application.isPlaying)
        // Perform a fade to alpha 0, with a designated animation speed.
        yield return StartCoroutine(FadeTo(0, animationSpeed));

      // Notify that the phablet has been closed.
      Debug.Log("Phablet Closed");

      // Set the phablet state to closed.
      state = States.closed;
      // PHABLET_OPEN stays true until the fade ends, so the reader cannot open while the phablet
      // is closing.
      GameState.ii.PHABLET_OPEN = false;

      // Turn off the canvas
      canvas.enabled = false;

      MainMenuButtonPressed(LoginScreen);

      // Clears the quest detail text so a reopen does not show the last selected quest.
      questTabletManager.rightPanelText.text = string.Empty;
      questTabletManager.rightPanelTitle.text = string.Empty;

      // Disable the cutscene camera override.
      cutsceneCamera.Disable(gameObject);
    }

    /// <summary>
    /// Changes the main phablet canvas group's alpha.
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

    #region Settings

    public void UpdateFontSize(Slider slider)
    {
      // The slider value is truncated to int: 14.8 becomes 14.
      ActorSpeech.ii.ActorSpeechTextUI.fontSize = (int) slider.value;
      // The slider needs a child named "SliderValue" with a Text component, or Find returns null
      // and this line throws.
      slider.transform.Find("SliderValue").GetComponent<Text>().text = slider.value.ToString();

      GameOptions.ii.Settings["FontSize"] = (int) slider.value;
      GameOptions.ii.UpdateFonts();
    }

    public void UpdateFontType(Slider slider)
    {
      // The truncated slider value is used as an index into Defaults.ii.Fonts: 1.7 selects index
      // 1.
      var font = Defaults.ii.Fonts.ValueOrDefault((int) slider.value);

      // The same font goes to speech, the inventory popover, the actions title and the dialogue
      // buttons before the index is saved.
      ActorSpeech.ii.ActorSpeechTextUI.font = font;

      // override font for the inventory popover
      Inventory.ii.PopoverText.font = font;

      // override font for the actions popover
      ActionsPopup.ii.Title.font = font;

      foreach (var b in DialogueGUI.ii.Buttons)
        b.buttonText.font = font;


      slider.transform.Find("SliderValue").GetComponent<Text>().text = slider.value.ToString();

      GameOptions.ii.Settings["FontType"] = (int) slider.value;
      GameOptions.ii.UpdateFonts();
    }
    #endregion

    #region Sliders Update
    public void UpdateSliders()
    {
      // Includes inactive children so sliders on hidden category pages are synced too; a setting
      // with no stored key leaves its slider unchanged.
      SliderBehaviour[] sliders = GetComponentsInChildren<SliderBehaviour>(true);
      foreach(var slider in sliders)
      {
        string aux = slider.SettingToUpdate;

        if (GameOptions.ii.Settings.ContainsKey(aux))
          slider.slider.value = (float) GameOptions.ii.Settings[aux];
      }
    }
    #endregion
  }
}
