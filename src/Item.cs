/*
 * A pickable item registered in the Item list. Picking it up disables its collider and gravity so
 * it can be carried. IsCategory maps item types onto ItemCategory values.
 */
using UnityEngine;

public abstract class Item : ListComponent<Item> {

    private bool isPickedUp;

    private Collider2D col;
    private Rigidbody2D rig;

    protected PlayerActor player;

    public bool IsPickedUp {
        get {
            return isPickedUp;
        }
        set {
            isPickedUp = value;
            if (col != null) {
                col.enabled = !value;
            }
            if (rig != null) {
                // Velocity is zeroed on both pickup and drop, so a dropped item falls from rest
                // with gravity scale 1.
                rig.gravityScale = value ? 0 : 1;
                rig.velocity = Vector2.zero;
            }
        }
    }

    private void Awake() {
        col = GetComponent<Collider2D>();
        rig = GetComponent<Rigidbody2D>();
    }

    public bool IsCategory(ItemCategory category) {
        switch (category) {
            case ItemCategory.Fuel:
                return this is Fuel;
            case ItemCategory.RawFood:
                Food raw = this as Food;
                return raw != null && !raw.IsProcessed;
            case ItemCategory.ProcessedFood:
                Food processed = this as Food;
                return processed != null && processed.IsProcessed;
        }
        // Any category not handled above matches nothing.
        return false;
    }

    public void setActor(PlayerActor actor) {
        player = actor;
    }
}
