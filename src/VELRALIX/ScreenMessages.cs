/*
 * Shows a title and subtitle on screen. IShowMessage sets both texts, fades the title and then the
 * subtitle in, holds for the given time, then fades them out subtitle first. Callers must run
 * IShowMessage through StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

namespace VELRALIX
{
public class ScreenMessages : MonoBehaviour
{
    static ScreenMessages _ii = null;
    public static ScreenMessages ii {
        get {
            if (_ii == null) {
                _ii = (ScreenMessages)FindObjectOfType(typeof(ScreenMessages));
            }
            return _ii;
        }
    }

    public float time;
    public string message;
    public Text screenTextTitle;
    public Text screenTextSubtitle;

    public IEnumerator IShowMessage(string _title, string _subTitle, float _time) {
        time = _time;
        message = _title;
        screenTextTitle.text = _title;
        screenTextSubtitle.text = _subTitle;

        // Each fade waits for the previous one, so with four 0.7 second fades a message lasts
        // about 2.8 seconds plus _time.
        yield return StartCoroutine(FadeTextTo(1.0f, 0.7f, new Text[] { screenTextTitle, screenTextSubtitle }));
 
        yield return new WaitForSeconds(_time);

        // Passing true reverses this fresh array, so the subtitle fades out before the title.
        yield return StartCoroutine(FadeTextTo(0.0f, 0.7f, new Text[] { screenTextTitle, screenTextSubtitle}, true));
    }

    IEnumerator FadeTextTo(float aValue, float aTime, Text txt)
    {
        float alpha = txt.color.a;
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(txt.color.r, txt.color.g, txt.color.b, Mathf.Lerp(alpha, aValue, t));
            txt.color = newColor;
            yield return null;
        }
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, aValue);
    }

    IEnumerator FadeTextTo(float aValue, float aTime, Text[] _txt, bool invertArray = false)
    {
        if (invertArray)
            Array.Reverse(_txt);

        foreach (Text txt in _txt)
        {
            float alpha = txt.color.a;
            // t advances by this frame's share of aTime; for example, at 60 fps with aTime 0.7 it
            // reaches 1 after about 42 frames.
            for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
            {
                Color newColor = new Color(txt.color.r, txt.color.g, txt.color.b, Mathf.Lerp(alpha, aValue, t));
                txt.color = newColor;
                yield return null;
            }
            // The loop stops just short of t equal to 1, so the exact target alpha is set here.
            txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, aValue);
        }
    }

}
}
