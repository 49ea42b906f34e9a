/*
 * Shows a pending event title and lets a player accept the event by interacting. Reciever
 * generates the events, and the chair stays unusable until one exists. Every finished interaction
 * clears the event, but onAccepted is invoked only on success.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class PilotChair : Interactable
{

    [System.Serializable]
    public class Event {
        [SerializeField] public string title;
        [SerializeField] public UnityEvent onAccepted;
    }

    [SerializeField] private List<Event> events;
    [SerializeField] private TextMeshPro label;
    [SerializeField] private GameObject plus;
    [SerializeField] private GameObject minus;

    [SerializeField] private Vector3 offsetPlus;

    private Event currentEvent;

    // Override
    public override QuickTimeMode Mode => QuickTimeMode.Direct;
    [SerializeField] private float eventDuration;
    private float currentEventTimer;
    /// <summary>
    /// The window shrinks as the event ages. With eventDuration 10 and an event generated 4 seconds
    /// ago, the quick-time window is 6 seconds.
    /// </summary>
    public override float Duration => eventDuration - currentEventTimer;
    public override int KeyCount => 0;
    protected override bool IsUsageRestricted => currentEvent == null;

    private void LateUpdate()
    {
        label.text = currentEvent == null ? "" : currentEvent.title;
        // Runs every frame, so the timer keeps growing even when there is no event. GenerateEvent
        // resets it.
        currentEventTimer += Time.deltaTime;
    }

    public override void StartInteraction()
    {
        base.StartInteraction();
    }

    public override void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        base.EndInteraction(isSuccessful, actor);
        if (isSuccessful) {
            currentEvent.onAccepted.Invoke();
        }
        currentEvent = null;
    }

    public void SpawnPlus()
    {
        Instantiate(plus, transform.position + offsetPlus, Quaternion.identity);
    }

    public void SpawnMinus() {
        Instantiate(minus, transform.position + offsetPlus, Quaternion.identity);
    }

    public Event CurrentEvent => currentEvent;

    public void GenerateEvent()
    {
        // Picks uniformly from events, which must not be empty.
        currentEvent = events[Random.Range(0, events.Count)];
        currentEventTimer = 0f;
    }
}
