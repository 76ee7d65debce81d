/*
 * Mirrors a slider's value into an optional label. When SettingToUpdate names an existing key in
 * GameOptions.ii.Settings, the value is stored there as an int; otherwise the miss is logged.
 */
using UnityEngine;
using UnityEngine.UI;
using VELRALIX;

namespace VELRALIX
{
    public class SliderBehaviour : MonoBehaviour
    {
        public Slider slider;
        public Text TextToUpdate;
        public string SettingToUpdate; // Static string registration

        public void OnChange()
        {
            if(TextToUpdate != null)
                TextToUpdate.text = slider.value.ToString();

            if (!string.IsNullOrEmpty(SettingToUpdate) && GameOptions.ii.Settings.ContainsKey(SettingToUpdate))
            {
                // The cast truncates, so 3.7 is stored as 3.
                GameOptions.ii.Settings[SettingToUpdate] = (int)slider.value;
            }
            else
            {
                Debug.Log("GameSetting " + SettingToUpdate + " does not exist");
            }
        }
    }
}
