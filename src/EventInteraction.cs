/*
 * A configurable interaction that can only be used while it is activated. Activation and
 * deactivation each fire an inspector event. A successful interaction deactivates it, so it must
 * be activated again before the next use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class EventInteraction : Interactable
{

    [SerializeField] private QuickTimeMode mode;
    [SerializeField] private float duration;
    [SerializeField] private int keyCount;

    [SerializeField] private ItemCategory[] requiredItems;
    [SerializeField] private InteractionCategory interactionCategory;

    [SerializeField] private UnityEvent onActivate;
    [SerializeField] private UnityEvent onDeactivate;

    /// <summary>
    /// Hides the base list. It filters the shared Interactable registry down to this type and
    /// builds a new list on every access.
    /// </summary>
    public static new IReadOnlyList<EventInteraction> Instances => ListComponent<Interactable>.Instances.OfType<EventInteraction>().ToList();

    // Overrides
    public override ItemCategory[] RequiredItems => requiredItems;
    public override InteractionCategory InteractionCategory => interactionCategory;
    protected override bool IsUsageRestricted => !IsActive;

    public bool IsActive {get; private set;}

    [ContextMenu("Activate")]
    public void Activate() {
        IsActive = true;
        onActivate.Invoke();
    }

    [ContextMenu("Deactivate")]
    public void Deactivate() {
        // The event fires before the flag clears, so onDeactivate listeners still see IsActive as
        // true. Activate sets the flag first, so onActivate listeners also see it as true.
        onDeactivate.Invoke();
        IsActive = false;
    }


    // Overrides
    public override QuickTimeMode Mode => mode;
    public override float Duration => duration;
    public override int KeyCount => keyCount;

    public override void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        base.EndInteraction(isSuccessful, actor);
        if (isSuccessful) Deactivate();
    }
}
