/*
 * Runs a quick-time event as a coroutine. It picks the keys to press, shows up to four of them
 * through QteUI, and listens to the PlayerInputProvider's button events. It stops when the time
 * runs out, a wrong key is pressed, or the list is emptied. Each correct press removes the front
 * key, and the result is reported through onDone, true for success. Awake must run first, since it
 * fetches the input provider from the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using DG.Tweening;

public class QTE : MonoBehaviour
{
    [SerializeField]
    private QteUI ui;

    private PlayerInputProvider input;

    private List<Keys> keys;

    private bool failed;
    public event Done onDone;

    private void Awake()
    {
        input = GetComponent<PlayerInputProvider>();
        failed = false;
        keys = new List<Keys>();
    }

    public IEnumerator startQTE(QuickTimeMode mode, int keyCount, float duration)
    {
        // Starting waits one frame before any setup happens.
        yield return null;
        failed = false;
        float startDuration = duration;
        switch (mode)
        {
            // None mode reports success at once and never subscribes to input.
            case QuickTimeMode.None:
                onDone?.Invoke(true);
                yield break;
            // Direct mode needs a single A press, and no UI update is made for it.
            case QuickTimeMode.Direct:
                keys.Clear();
                keys.Add(Keys.A);
                break;
            default:
                generateKeys(keyCount, mode == QuickTimeMode.Single);
                UpdateUi();
                break;
        }
        input.onButtonDown += ButtonDownHandler;
        while (duration >= 0 && !failed && keys.Count > 0)
        {
            duration -= Time.deltaTime;
            // The bar drains from 1 toward 0: with a duration of 2, after 0.5 seconds it is at
            // 0.75.
            ui.SetBarFill(duration / startDuration);
            yield return null;
        }
        // Success needs every key removed and no wrong press; running out of time with keys left
        // is a failure.
        bool succeeded = keys.Count <= 0 && !failed;
        keys.Clear();
        UpdateUi();
        ui.SetBarFill(0);
        if (succeeded)
        {
            onDone?.Invoke(true);
        }
        else
        {
            onDone?.Invoke(false);
        }
    }

    private void ButtonDownHandler(Keys k)
    {
        // A press after the list is empty only detaches the handler.
        if (keys.Count <= 0)
        {
            input.onButtonDown -= ButtonDownHandler;
            return;
        }
        // Keys must be pressed in order, so only the front key is compared.
        if (k != keys[0])
        {
            failed = true;
            input.onButtonDown -= ButtonDownHandler;
            return;
        }
        keys.RemoveAt(0);
        UpdateUi();
    }

    private void DirectButtonDownHandler(Keys k)
    {
    }

    private void UpdateUi()
    {
        // The UI has four slots; slots past the key count get the blank sprite, and keys past the
        // fourth appear only as earlier ones are removed.
        int count = 4;
        for (int i = 0; i < count; i++)
        {
            if (i < keys.Count)
            {
                ui.SetButton(i, keys[i]);

            }
            else
            {
                ui.SetButton(i);
            }
        }
    }

    private void generateKeys(int count, bool oneKey)
    {
        keys.Clear();
        int buttonOffset = 4;
        int buttonAmount = 4;
        // The int overload of Random.Range excludes its upper bound, so values 4 to 7 are cast to
        // Keys; with oneKey the first pick is repeated count times.
        Keys number = (Keys)Random.Range(buttonOffset, buttonOffset + buttonAmount);
        for (int i = 0; i < count; i++)
        {
            keys.Add(number);
            if (!oneKey)
            {
                number = (Keys)Random.Range(buttonOffset, buttonOffset + buttonAmount);

            }
        }
    }
}
