/*
 * Gamepad-driven player. X picks up the nearest loose item or drops everything. A starts a
 * quick-time interaction with the nearest usable interactable for which the player holds the
 * required items. Carried items follow the player. While interactionTarget is set, movement and
 * button handling pause until the QTE component reports completion through QteDone, which ends the
 * interaction.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Input;
using UnityEngine.UIElements;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(PlayerInputProvider))]
[RequireComponent(typeof(BoxCollider2D))]

[DisallowMultipleComponent]
public class PlayerActor : MonoBehaviour
{
    [SerializeField] private List<Item> inventory;
    [SerializeField][Range(0, 5)] private int carryingCapacity;
    [SerializeField] private float speed;
    [SerializeField] private float interactRange;

    [SerializeField] private InteractionCategory specialization;

    [SerializeField] private SpriteRenderer interactionHelper;

    private SpriteRenderer render;
    private PlayerInputProvider input;
    private Rigidbody2D rig;
    private QTE qte;
    private Animator anim;
    private bool grounded;
    private bool ladder;

    private Interactable interactionTarget;

    private void Awake()
    {
        render = GetComponent<SpriteRenderer>();
        input = GetComponent<PlayerInputProvider>();
        rig = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        qte = GetComponent<QTE>();
        // QteDone depends on this subscription. QTE has no RequireComponent attribute, so it must
        // be added to the same object by hand.
        qte.onDone += QteDone;
    }

    private void Update()
    {
        Flip();
        AnimationState();

        // While an interaction runs, neither pickup nor interaction input is read.
        if (interactionTarget != null) return;

        if (input.GetKeyDown(Keys.X))
        {
            var pos = transform.position;
            var nearest = Item.Instances.Where(x => !x.IsPickedUp)
                                        .Where(x => (x.transform.position - pos).sqrMagnitude <= interactRange * interactRange)
                                        .OrderBy(x => (x.transform.position - pos).sqrMagnitude).FirstOrDefault();
            // Pressing X with no loose item in range, or with a full inventory, drops every
            // carried item instead.
            if (nearest != null && inventory.Count < carryingCapacity)
            {
                PickUp(nearest);
            }
            else
            {
                DropItems();
            }
        }

        if (input.GetKeyDown(Keys.A))
        {
            var pos = transform.position;
            // Uses the same filter as the helper in LateUpdate: usable, within interactRange
            // (compared as squared distances) and with the required items carried. The closest
            // candidate wins.
            var nearest = Interactable.Instances.Where(x => x.IsInteractable)
                .Where(x => (x.transform.position - pos).sqrMagnitude <= interactRange * interactRange)
                .Where(HasItemsForInteraction)
                .OrderBy(x => (x.transform.position - pos).sqrMagnitude).FirstOrDefault();

            if (nearest != null)
            {
                // interactionTarget is cleared only in QteDone.
                nearest.StartInteraction();
                interactionTarget = nearest;
                var keycount = nearest.KeyCount;
                // A specialized player needs fewer keys: 10 keys become 6 (6.5 rounded with
                // round-to-even).
                if (specialization != InteractionCategory.Undefined && specialization == nearest.InteractionCategory)
                {
                    keycount = Mathf.RoundToInt(keycount * 0.65f);
                }

                StartCoroutine(qte.startQTE(nearest.Mode, keycount, nearest.Duration));

                // Remove all matching items
                foreach (var item in GetRequiredItemsFromInventoy(nearest))
                {
                    inventory.Remove(item);
                    Destroy(item.gameObject);
                }
            }
        }
    }

    private void Flip()
    {
        if (rig.velocity.x > 0.01f || rig.velocity.x < -0.01f)
        {
            // Faces left for negative velocity. Inside the ±0.01 dead zone the last facing is
            // kept.
            render.flipX = !(rig.velocity.x > 0);
        }
    }

    private void AnimationState() {
        // Blend is 3 by default and 1 when moving horizontally. It is 2 while interacting, which
        // overrides moving.
        float state = 3;
        if (Mathf.Abs(rig.velocity.x) > 0.001f) {
            state = 1;
        }
        if (interactionTarget != null) {
            state = 2;
        }
        anim.SetFloat("Blend", state);
    }

    private bool HasItemsForInteraction(Interactable i)
    {
        // GetRequiredItemsFromInventoy returns null exactly when some required category is
        // missing.
        return GetRequiredItemsFromInventoy(i) != null;
    }

    private List<Item> GetRequiredItemsFromInventoy(Interactable i)
    {
        var needed = i.RequiredItems.ToList();
        var available = inventory.ToList();

        var matches = new List<Item>(i.RequiredItems.Length);
        // Each required entry takes a distinct item from a copy of the inventory, so requiring
        // Fuel twice needs two Fuel items. The real inventory is unchanged. With no requirements
        // the result is an empty list, which counts as satisfied.
        foreach (var cat in needed)
        {
            var item = available.FirstOrDefault(x => x.IsCategory(cat));

            if (item == null)
            {
                return null;
            }

            available.Remove(item);
            matches.Add(item);
        }

        return matches;
    }

    private void FixedUpdate()
    {
        if (interactionTarget == null)
        {
            Move();
        }
    }

    private void QteDone(bool success)
    {
        // Clearing the target afterwards re-enables movement in FixedUpdate and input in Update.
        interactionTarget.EndInteraction(success, this);
        interactionTarget = null;
    }

    private void Move()
    {
        var vel = input.Direction() * speed;

        // If we're not on a ladder
        if (!ladder)
        {
            // Reset gravity
            rig.gravityScale = 1;
            // But also don't let us accelerate downwards forever
            vel.y = Mathf.Min(rig.velocity.y, 0);
        }
        else
        {
            // Lock ourselves to the ladder
            rig.gravityScale = 0;
            rig.velocity = Vector2.zero;
            // NOTE:
            // This is suboptimal as we cannot apply
            // any impulse from outside, that's fine for now I guess
        }

        rig.velocity = vel;
    }

    private void LateUpdate()
    {
        var pos = transform.position;
        // Carried items stack upward one unit apart, starting one unit to the side the sprite
        // faces.
        var offset = transform.position + transform.right * (render.flipX ? -1 : 1);
        foreach (var item in inventory)
        {
            item.transform.position = offset;
            offset.y++;
        }

        var target = Interactable.Instances.Where(x => x.IsInteractable)
                                           .Where(x => (x.transform.position - pos).sqrMagnitude <= interactRange * interactRange)
                                           .Where(HasItemsForInteraction)
                                           .OrderBy(x => (x.transform.position - pos).sqrMagnitude).FirstOrDefault();
        // The helper marks the same target that pressing A would pick, placed just below it.
        interactionHelper.gameObject.SetActive(target != null);

        if (target != null)
        {
            interactionHelper.transform.position = target.transform.position + Vector3.down;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Ladder"))
        {
            ladder = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Ladder"))
        {
            ladder = false;
        }
    }

    private void PickUp(Item item)
    {
        item.IsPickedUp = true;
        item.setActor(this);
        inventory.Add(item);
    }

    private void DropItems()
    {
        // Snaps carried items to their stacked positions before releasing them, so they drop from
        // beside the player.
        LateUpdate();
        foreach (var item in inventory)
        {
            item.IsPickedUp = false;
            item.setActor(null);
        }
        inventory.Clear();
    }

    public void RemoveItem(Item i)
    {
        // Only removes the item from the list. Unlike DropItems, it leaves IsPickedUp and the
        // item's actor reference unchanged.
        inventory.Remove(i);
    }
}
