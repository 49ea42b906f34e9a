/*
 * Tracks travel time toward a target set in the inspector and shows the remaining share on a
 * slider. Time advances each frame unless IsHalted is set. While halted, the star field slows
 * toward a tenth of its speed and the exhaust particles shrink. Hyperspace plays a burst that
 * stretches and speeds up the stars, then tweens progress forward by 30 seconds after a
 * half-second delay. Add lets other code move progress directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Progress : MonoBehaviour
{
    [SerializeField]
    private float timeNeeded;
    private float progress;
    public bool IsHalted { get; set; }

    /// <summary>
    /// WinCondition polls this each frame; progress is measured in seconds, like timeNeeded.
    /// </summary>
    public bool ReachedEarth => progress >= timeNeeded;

    [SerializeField]
    private Slider progressBar;

    private float simulationSpeed = 1;

    [SerializeField]
    private ParticleSystem stars;

    [SerializeField]
    private AudioSource startSound;

    [SerializeField]
    private AudioSource endSound;
    [SerializeField]
    private ParticleSystem exhaust;

    private void Update()
    {
        if (!IsHalted)
            progress += Time.deltaTime;

        float targetSpeed = IsHalted ? .1f : 1f;
        var main = stars.main;
        // The factor 2 * deltaTime eases the speed toward its target instead of snapping it; at 60
        // fps it closes about 3% of the gap per frame.
        main.simulationSpeed = Mathf.Lerp(main.simulationSpeed, targetSpeed, 2 * Time.deltaTime);

        var exhaustMain = exhaust.main;
        exhaustMain.startLifetime = IsHalted ? .1f : 1f;
        exhaustMain.startSpeed = IsHalted ? new ParticleSystem.MinMaxCurve(.1f, .15f) : new ParticleSystem.MinMaxCurve(1, 2);
    }

    private void LateUpdate()
    {
        // The bar shows what is left, not what is done: progress 15 of timeNeeded 60 gives 0.75.
        progressBar.value = 1 - (progress / timeNeeded);
    }

    [ContextMenu("Hyperspace")]
    public void Hyperspace()
    {
        // Playback starts one second into the clip.
        startSound.time = 1f;
        startSound.Play();

        Sequence s = DOTween.Sequence();
        s.Append(stars.transform.DOScale(new Vector3(150, 2, 1f), 2));
        s.Append(stars.transform.DOScale(new Vector3(1, 1, 1), 1));

        var main = stars.main;
        Sequence s2 = DOTween.Sequence();
        s2.Append(DOTween.To(() => main.simulationSpeed, (float x) => main.simulationSpeed = x, 100, 2f));
        s2.Append(DOTween.To(() => main.simulationSpeed, (float x) => main.simulationSpeed = x, 1, 1f));

        Sequence s3 = DOTween.Sequence();
        s3.AppendInterval(.5f);
        // The end value is fixed when Hyperspace is called, so the jump is 30 seconds from the
        // progress at that moment.
        s3.Append(DOTween.To(() => progress, (float x) => progress = x, progress + 30, 2f).SetEase(Ease.InOutQuint));
        // An empty sequence with a 2-second interval acts as a timer for the end sound.
        DOTween.Sequence().AppendInterval(2f).onComplete = () => endSound.Play();
    }


    public void Add(float f)
    {
        progress += f;
    }
}
