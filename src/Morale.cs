using UnityEngine;

/// <summary>
/// The crew's morale, from 1 down; it drains every frame, faster while a multiplier above one is in
/// force. WinCondition ends the run when it reaches zero.
/// </summary>
public class Morale : MonoBehaviour
{

    [SerializeField] private float decay;

    private float multiplier = 1f;

    public float Value { get; set; } = 1f;

    private void Update()
    {
        Value -= decay * multiplier * Time.deltaTime;
    }

    /// <summary>
    /// Scales the drain; Multi(1 / f) undoes Multi(f).
    /// </summary>
    public void Multi(float f)
    {
        multiplier *= f;
    }
}
