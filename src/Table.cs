using UnityEngine;
using UnityEngine.Experimental.PlayerLoop;

/// <summary>
/// Serves processed food for morale. The interaction needs one ProcessedFood item and has no keys
/// or duration. When it ends, it adds 0.05 to morale and spawns the plus effect at offsetPlus from
/// the table.
/// </summary>
public class Table : Interactable
{

    [SerializeField] private GameObject plus;

    [SerializeField] private Vector3 offsetPlus;
    [SerializeField] private Morale morale;

    public override QuickTimeMode Mode => QuickTimeMode.None;
    public override float Duration => 0f;
    public override int KeyCount => 0;
    public override ItemCategory[] RequiredItems => requiredItems;

    private static readonly ItemCategory[] requiredItems = new ItemCategory[] { ItemCategory.ProcessedFood };

    public override void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        base.EndInteraction(isSuccessful, actor);
        morale.Value += 0.05f;
        Instantiate(plus, transform.position + offsetPlus, Quaternion.identity);
    }
}
