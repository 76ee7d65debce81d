/*
 * Enumerations for game modes, typed data, object and actor states, interaction styles and input
 * devices, plus a static class of constant path strings for resources, datalogs, mails, quests and
 * settings. Every enum lists its members without explicit values, so each one numbers them from
 * zero in order.
 */
using UnityEngine;

namespace VELRALIX
{
    /// <summary>
    /// An unassigned GameMode field holds Normal, the zero value.
    /// </summary>
    public enum GameMode
    {
        Normal,
        Cutscene,
        ExamineZoom,
        ExamineCloseUp,
        InTablet,
        InDialog
    }

    /// <summary>
    /// NONE comes first, so an unset DATA_TYPE reads as NONE rather than a real type.
    /// </summary>
    public enum DATA_TYPE
    {
        NONE,
        INT,
        FLOAT,
        BOOL,
        STRING
    }

    public enum ObjectStates
    {
        Interactive,
        NonInteractive,
        Hidden,
        InteractiveInZoom
    }

    public enum InteractionMode
    {
        Popup,
        OneClick
    }

    public enum ActorActions
    {
        Walk,
        Examine,
        Use,
        Open,
        Take,
        Talk,
        Exit,
        Combine,
        None,
        Room,
        Custom
    }

    public enum OpenableStates
    {
        Open,
        Closed,
        Locked
    }

    public enum SwitchStates
    {
        On,
        Off,
        Jammed,
        Broken
    }

    public enum InputType
    {
        Keyboard,
        Mouse,
        KeyboardAndMouse
    }

    /// <summary>
    /// Holds only normal, so every ActorEmotions value is normal.
    /// </summary>
    public enum ActorEmotions
    {
        normal
    }

    /// <summary>
    /// Describes the Game's path locations, both in built games and in the editor
    /// </summary>
    public static class Paths
    {
        public const string ResourcesPath = "Assets/Resources/";

        public const string DatalogsPath = "Datalogs.txt";

        public const string MessagesPath = "Mails.txt";

        public const string QuestsPath = "Quests.txt";

        /// <summary>
        /// Holds the path for the settings file
        /// </summary>
        public const string SettingsPath = "Settings/Settings.txt";
    }
}
