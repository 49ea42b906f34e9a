/*
 * Scales this object's height to the engine's fuel fraction each frame, keeping x and z at their
 * starting values.
 */
using UnityEngine;

public class ReactorFuelIndicator : MonoBehaviour
{
    [SerializeField]
    private Engine engine;

    private Vector3 startScale;

    private void Awake()
    {
        startScale = transform.localScale;
    }

    private void LateUpdate()
    {
        float targetScale = startScale.y * engine.FuelValue / engine.MaxFuel;
        // Each frame moves the height halfway toward the target: with 30 of 60 fuel and a start
        // height of 2, the target is 1.
        transform.localScale = new Vector3(startScale.x, Mathf.Lerp(targetScale, transform.localScale.y, 0.5f), startScale.z);
    }
}
