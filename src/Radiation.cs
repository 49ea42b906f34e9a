/*
 * Runs a timed radiation storm that scales morale through Morale.Multi. Trigger multiplies morale
 * by modifier and plays the particles for the set duration. While the storm is active, a trigger
 * collider tracks player colliders; when four are inside, the effect is undone by multiplying by
 * 1/modifier, and it is reapplied when any player leaves. isDec records whether the modifier is
 * currently undone, so each multiply is paired with its inverse. When the timer ends, the effect
 * is undone if it is still in force and tracking stops.
 */
using System.Collections.Generic;
using UnityEngine;

public class Radiation : MonoBehaviour
{
    [SerializeField]
    private float duration;

    [SerializeField]
    private float modifier;

    [SerializeField]
    private Morale morale;

    private float currentDuration;

    [SerializeField]
    private List<ParticleSystem> particles;

    private List<Collider2D> player;

    private int lastPlayerCount;

    private bool isDec;
    private bool isActive;

    private void Awake()
    {
        player = new List<Collider2D>();
    }


    private void Update()
    {
        // The timer keeps counting down while inactive; only isActive decides whether anything
        // happens.
        currentDuration -= Time.deltaTime;
        if (currentDuration <= 0 && isActive)
        {
            // With a modifier of 0.5, Trigger halves morale and this step doubles it back, so the
            // net change is zero.
            if (!isDec)
                morale.Multi(1 / modifier);
            player.Clear();
            isActive = false;
            isDec = true;
            return;
        }
        // Exactly four distinct player colliders must be inside to cancel the effect.
        if (player.Count == 4 && !isDec && isActive)
        {
            morale.Multi(1 / modifier);
            isDec = true;
        }
        if (player.Count < 4 && isDec && isActive)
        {
            morale.Multi(modifier);
            isDec = false;
        }
    }

    public void Trigger()
    {
        // Applies modifier unless it is already in force, as a second storm only restarts the first.
        if (!isActive || isDec)
            morale.Multi(modifier);
        currentDuration = duration;
        isDec = false;
        isActive = true;
        // Tracking starts empty, and players already inside are added again by OnTriggerStay2D.
        player.Clear();
        foreach (var particle in particles)
        {
            var main = particle.main;
            // The particle duration is matched to the storm's length.
            main.duration = duration;
            particle.gameObject.SetActive(true);
            particle.Play();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // The Contains check keeps a collider from being listed twice when both Enter and Stay
        // report it.
        if (isActive)
            if (other.GetComponent<PlayerActor>() != null)
                if (!player.Contains(other))
                    player.Add(other);
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        Debug.Log(other);
        if (isActive)
            if (other.GetComponent<PlayerActor>() != null)
                if (!player.Contains(other))
                    player.Add(other);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (isActive)
            if (other.GetComponent<PlayerActor>() != null)
                if (player.Contains(other))
                    player.Remove(other);
    }
}
