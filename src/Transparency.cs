/*
 * Writes the public value into the alpha of every SpriteRenderer and TextMesh found under this
 * object at Start, also in the editor. Update writes again only when value has changed since the
 * last write.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class Transparency : MonoBehaviour
{
    #region Private members and methods
    private float _value;
    private List<SpriteRenderer> sprites;
    private List<TextMesh> textMeshes;
    private void Start()
    {
        // -1 lies outside the 0 to 1 alpha range, so the first call writes for any alpha in that
        // range.
        _value = -1;
        sprites = new List<SpriteRenderer>();
        textMeshes = new List<TextMesh>();
        foreach (var item in GetComponentsInChildren<SpriteRenderer>())
        {
            sprites.Add(item);
        }
        foreach (var item in GetComponentsInChildren<TextMesh>())
        {
            textMeshes.Add(item);
        }
        SetTransparency();
    }

    private void Update()
    {
        SetTransparency();
    }

    private void SetTransparency()
    {
        if (value != _value)
        {
            _value = value;
            foreach (var sprite in sprites)
            {
                // Renderers destroyed since Start compare as null and are skipped; renderers added
                // after Start are never found.
                if (sprite)
                {
                    var c = sprite.color;
                    c.a = value;
                    sprite.color = c;
                }
            }
            foreach (var text in textMeshes)
            {
                if (text)
                {
                    var c = text.color;
                    c.a = value;
                    text.color = c;
                }
            }
        }
    }
    #endregion

    #region Public members and methods
    public float value;
    #endregion
}
