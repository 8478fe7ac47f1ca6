using System;
using UnityEngine;
using UnityEngine.UI;

// single dialog window
public class DialogController : MonoBehaviour
{
    public DialogData data;
    public DialogSettingsData settings;
    public DialogVisibilityData visibility;

    private float grownHeight;

    public void SetData(Sprite icon, string text, AudioClip audioClip)
    {
        data.icon.sprite = icon;
        data.text.text = text;
        data.audioClip = audioClip; 
    }

    public float GetVisibilityTime()
    {
        // A started segment counts whole: with 10 symbols per segment, 25 characters give 3
        // segments, and text shorter than one segment gives one.
        float segments = (data.text.text.Length + visibility.segmentSymbolsCount - 1) / visibility.segmentSymbolsCount;
        return segments * visibility.segmentVisibilityTime;
    }

    private Vector3 GetDefinedPosition()
    {
        Vector2 point;
        if (settings.definedPositions.Length > 0)
        {
            // The int overload of Random.Range excludes its maximum, so any defined position can
            // be picked.
            point = settings.definedPositions[UnityEngine.Random.Range(0, settings.definedPositions.Length)];
        } 
        else
        {
            point = Vector2.zero;
        }
        return new Vector3(point.x, point.y, 0);
    }

    private void Update()
    {
        // Grows the background by one step per frame until the text generator reports all but at
        // most one character visible.
        if (data.text.cachedTextGenerator.characterCountVisible < data.text.cachedTextGenerator.characterCount - 1)
        {  
            data.dialogImage.rectTransform.sizeDelta += new Vector2(0, settings.heightStep);  
            grownHeight += settings.heightStep;
        }

        // Runs every frame once shown; isHiden keeps Hide from running again.
        if (Time.time > settings.timeToHide && !settings.isHiden)
        {
            Hide();
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
        GetComponent<RectTransform>().anchoredPosition = GetDefinedPosition();

        float time = 0f;
        if (data.audioClip != null)
        {
            GameSound.Instance.Play(data.audioClip);
            // Audio dialogs stay half a second past the clip's length; silent ones use the
            // text-length estimate.
            time = data.audioClip.length + 0.5f;
        }
        else
        {
            time = GetVisibilityTime();
        }

        settings.timeToHide = Time.time + time;
        settings.isShowed = true;
    }

    public void Hide()
    {
        settings.isHiden = true;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the window to its unshown, unhidden, inactive state so the controller can show it
    /// again.
    /// </summary>
    public void ResetInstance()
    {
        settings.isShowed = false;
        settings.isHiden = false;
        // The background grown for the last text shrinks back to its first size.
        data.dialogImage.rectTransform.sizeDelta -= new Vector2(0, grownHeight);
        grownHeight = 0;
        GetComponent<RectTransform>().anchoredPosition = GetDefinedPosition();
        gameObject.SetActive(false);
    }
}
