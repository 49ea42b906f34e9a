/*
 * Draws quick-time prompts as a row of sprite renderers, each showing a key's sprite or the blank
 * sprites[0]. It also draws a bar whose width is scaled by a fill fraction. Awake records the
 * bar's full x scale, blanks every slot, and empties the bar.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class QteUI : MonoBehaviour
{
    [SerializeField]
    private List<SpriteRenderer> buttons;

    [SerializeField]
    private SpriteRenderer bar;

    private float scaleX;

    [SerializeField]
    private List<Sprite> sprites;

    private void Awake()
    {
        // Fill is relative to this starting width: with scaleX 2, a fill of 0.5 gives an x scale
        // of 1.
        scaleX = bar.transform.localScale.x;
        foreach (SpriteRenderer sr in buttons)
        {
            sr.sprite = sprites[0];
        }

        SetBarFill(0);
    }

    public void SetButton(int i, Keys k)
    {
        // Only the upper bound is checked; an index that is too high is logged and ignored.
        if (i >= buttons.Count)
        {
            Debug.LogError("Index out of Range");
            return;
        }
        buttons[i].sprite = GetKeySprite(k);
    }
    public void SetButton(int i)
    {
        if (i >= buttons.Count)
        {
            Debug.LogError("Index out of Range");
            return;
        }
        buttons[i].sprite = sprites[0];
    }
    public void ClearButton(int i)
    {
        if (i >= buttons.Count)
        {
            Debug.LogError("Index out of Range");
            return;
        }
        buttons[i].sprite = sprites[0];
    }



    public void SetBarFill(float f)
    {
        bar.transform.localScale = new Vector3(scaleX * f, bar.transform.localScale.y, bar.transform.localScale.z);
    }

    /// <summary>
    /// Indices 1 to 4 of the sprite list map to A, B, X and Y, and index 0 covers any other key, so
    /// the list needs at least five entries.
    /// </summary>
    private Sprite GetKeySprite(Keys k)
    {
        switch (k)
        {
            case Keys.A:
                return sprites[1];
            case Keys.B:
                return sprites[2];
            case Keys.X:
                return sprites[3];
            case Keys.Y:
                return sprites[4];
        }
        return sprites[0];
    }

}
