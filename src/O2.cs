/*
 * A repair interaction that scales morale by moraleMultiplier while it is enabled. When an
 * interaction ends, successful or not, it applies the reciprocal and disables the object.
 * Disabling also removes it from the Interactable list.
 */
using UnityEngine;

public class O2 : Interactable
{

    public override QuickTimeMode Mode => QuickTimeMode.Keys;
    public override float Duration => duration;
    public override int KeyCount => keyCount;
    public override InteractionCategory InteractionCategory => InteractionCategory.Repairing;

    [SerializeField] private float duration;
    [SerializeField] private int keyCount;
    [SerializeField] private float moraleMultiplier;
    [SerializeField] private Morale morale;

    protected override void OnEnable()
    {
        base.OnEnable();
        morale.Multi(moraleMultiplier);
    }

    public override void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        base.EndInteraction(isSuccessful, actor);
        // For example, a multiplier of 0.5 on enable is followed by 2 here.
        morale.Multi(1f / moraleMultiplier);
        gameObject.SetActive(false);
    }
}
