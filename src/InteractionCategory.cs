/// <summary>
/// Undefined is the default: a player without a specialization, a station without a category.
/// </summary>
public enum InteractionCategory
{
    Undefined,
    Repairing,
    Cooking
}
