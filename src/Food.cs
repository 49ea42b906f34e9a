using UnityEngine;

/// <summary>
/// Raw or cooked food; Item.IsCategory reads IsProcessed for the RawFood and ProcessedFood categories.
/// </summary>
public class Food : Item
{
    [SerializeField] private bool isProcessed;

    public bool IsProcessed => isProcessed;
}
