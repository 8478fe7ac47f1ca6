/*
 * Steps a SpriteRenderer through a sprite array with wrap-around. For example, with 3 sprites,
 * Next from index 2 goes to 0 and Prev from 0 goes to 2.
 */
using UnityEngine;

public class ImageListView : MonoBehaviour
{
    private int index;//выбранный индекс
    public Sprite[] sprites;//используемые картинки

    void OnNext()
    {
        index++;
        if (index >= sprites.Length)
        {
            index = 0;
        }

        SetImage(index);
    }
    void OnPrev()
    {
        index--;
        if (index < 0)
        {
            index = sprites.Length - 1;
        }

        SetImage(index);
    }

    /// <summary>
    /// An out-of-range index is ignored, leaving both index and sprite unchanged; with an empty
    /// array nothing is shown.
    /// </summary>
    void SetImage(int i)
    {
        if (i >= 0 && i < sprites.Length)
        {
            index = i;
            GetComponent<SpriteRenderer>().sprite = sprites[index];
        }
    }

    void OnSetIndex(int index)
    {
        SetImage(index);
    }
}
