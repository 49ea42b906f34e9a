/*
 * Models an engine whose fuel drains over time and halts the linked progress while the tank is
 * empty. Fuel starts full in Awake. A successful interaction, which needs one Fuel item, tops it
 * up.
 */
using UnityEngine;

public class Engine : Interactable
{

    public override QuickTimeMode Mode => QuickTimeMode.None;

    public override float Duration => 0f;

    public override int KeyCount => 0;

    public override ItemCategory[] RequiredItems => requiredItems;

    private static readonly ItemCategory[] requiredItems = new ItemCategory[] { ItemCategory.Fuel };

    private float fuelValue;

    [SerializeField] private float maxFuel;
    [SerializeField] private float fuelDecay;
    [SerializeField] private float fuelRefillValue;
    [SerializeField] private Progress progress;

    public float FuelValue => fuelValue;
    public float MaxFuel => maxFuel;

    private void Awake()
    {
        fuelValue = maxFuel;
    }

    private void Update()
    {
        // Decay is per second, so with fuelDecay 2 a full tank of 100 runs dry after 50 seconds.
        // The floor at zero keeps fuel from going negative.
        fuelValue = Mathf.Max(fuelValue - fuelDecay * Time.deltaTime, 0f);
        progress.IsHalted = fuelValue <= 0f;
    }

    public override void EndInteraction(bool isSuccessful, PlayerActor actor)
    {
        base.EndInteraction(isSuccessful, actor);

        if (!isSuccessful) return;
        fuelValue = Mathf.Min(fuelValue + fuelRefillValue, maxFuel);
    }

    public void AddFuel(int amount)
    {
        // Clamps at both ends, so a negative amount drains fuel but never below zero.
        fuelValue = Mathf.Clamp(fuelValue + amount, 0f, maxFuel);
    }
}
