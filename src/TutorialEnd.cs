using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialEnd : MonoBehaviour
{
    [SerializeField]
    private Image image;

    void Update()
    {
        // Any held key fades the image to black, then loads build index 1.
        if (Input.anyKey)
            DOTween.To(() => image.color, (Color x) => image.color = x, Color.black, 1f).onComplete = () => SceneManager.LoadScene(1);

    }
}
