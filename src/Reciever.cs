/*
 * A quick-time interaction that, on success, makes the linked PilotChair generate a new event. It
 * stays unusable while the chair already has an event, so only one event is pending at a time.
 */
using UnityEngine;

public class Reciever : Interactable
{

    [SerializeField] private float duration;
    [SerializeField] private int keyCount;

    [SerializeField] private PilotChair pilot;

    // Override
    public override QuickTimeMode Mode => QuickTimeMode.Keys;
    public override float Duration => duration;
    public override int KeyCount => keyCount;
    protected override bool IsUsageRestricted => pilot.CurrentEvent != null;

    public override void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        base.EndInteraction(isSuccessful, actor);

        if (isSuccessful)
        {
            pilot.GenerateEvent();
        }
    }
}
