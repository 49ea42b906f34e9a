/*
 * Watches Progress and Morale each frame and ends the game once. Reaching the travel target shows
 * the win message, and morale at or below zero shows the game-over message. EndGame fades in a
 * dimmed screen and the text, slows time to a tenth for five real seconds, then restores time and
 * reloads the current scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinCondition : MonoBehaviour
{
    [SerializeField]
    private Progress progress;

    [SerializeField]
    private Morale morale;

    [SerializeField]
    private Image endScreen;

    [SerializeField]
    private TextMeshProUGUI text;

    private bool hasGameEnded;

    private const string WIN_MESSAGE = "Wir sind zuhause!";
    private const string GAME_OVER_MESSAGE = "Die Crew hat die Reise aufgegeben!";

    private void Update()
    {
        // This flag stops the end sequence from being started again on later frames.
        if (hasGameEnded)
        {
            return;
        }

        if (progress.ReachedEarth)
        {
            StartCoroutine(EndGame(WIN_MESSAGE));
            hasGameEnded = true;
        }

        if (morale.Value <= 0)
        {
            StartCoroutine(EndGame(GAME_OVER_MESSAGE));
            hasGameEnded = true;
        }
    }

    private IEnumerator EndGame(string message)
    {
        text.text = message;
        DOTween.To(() => endScreen.color, (Color x) => endScreen.color = x, new Color(0, 0, 0, 0.5f), 0.2f);
        DOTween.To(() => text.color, (Color x) => text.color = x, new Color(1, 1, 1, 1), 0.2f);
        text.rectTransform.DOScaleY(1, 0.2f).SetEase(Ease.OutQuint);

        Time.timeScale = 0.1f;
        // A real-time wait keeps the slowed timeScale from stretching five seconds into fifty.
        yield return new WaitForSecondsRealtime(5f);
        // Time.timeScale is global and survives scene loads, so it is restored before the reload.
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
