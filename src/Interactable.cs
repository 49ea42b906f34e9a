/*
 * Base for everything a player can interact with, registered in the shared Interactable list. It
 * counts as busy between StartInteraction and EndInteraction, and subclasses can add their own
 * restriction.
 */
using UnityEngine;

public abstract class Interactable : ListComponent<Interactable>
{
    private bool isBeingUsed;

    public abstract QuickTimeMode Mode { get; }
    public abstract float Duration { get; }
    public abstract int KeyCount { get; }

    public virtual ItemCategory[] RequiredItems => new ItemCategory[] {};
    public virtual InteractionCategory InteractionCategory => InteractionCategory.Undefined;
    /// <summary>
    /// Both conditions must hold: the object is not in use and the subclass does not restrict it.
    /// </summary>
    public bool IsInteractable => !isBeingUsed && !IsUsageRestricted;
    protected virtual bool IsUsageRestricted => false;

    public virtual void StartInteraction()
    {
        isBeingUsed = true;
    }

    public virtual void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        isBeingUsed = false;
    }
}
