/*
 * Cooks raw food. The interaction needs one RawFood item, which is consumed when it starts.
 * Success spawns a processed food prefab at the stove.
 */
using UnityEngine;

public class Stove : Interactable
{

    private static readonly ItemCategory[] requiredItems = new ItemCategory[] { ItemCategory.RawFood };

    // Override
    public override QuickTimeMode Mode => QuickTimeMode.Keys;
    [SerializeField] private float duration = 3;
    public override float Duration => duration;
    [SerializeField] private int keyCount = 3;
    public override int KeyCount => keyCount;
    public override ItemCategory[] RequiredItems => requiredItems;
    public override InteractionCategory InteractionCategory => InteractionCategory.Cooking;

    [SerializeField] private GameObject processedFoodPrefab;

    public override void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        base.EndInteraction(isSuccessful, actor);
        if (!isSuccessful) return;
        // The prefab needs a Rigidbody2D. It gets a random spin and a launch velocity with x in
        // -2..2 and y in 2..8, so it always pops upward.
        Instantiate(processedFoodPrefab, transform.position, Quaternion.Euler(0, 0, Random.Range(0f, 360f))).GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-2f, 2f), Random.Range(2f, 8f));
    }
}
