using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialEnd : MonoBehaviour
{
    [SerializeField]
    private Image image;

    private bool isFading;

    void Update()
    {
        // Any held key fades the image to black once, then loads build index 1.
        if (Input.anyKey && !isFading)
        {
            DOTween.To(() => image.color, (Color x) => image.color = x, Color.black, 1f).onComplete = () => SceneManager.LoadScene(1);
            isFading = true;
        }

    }
}
