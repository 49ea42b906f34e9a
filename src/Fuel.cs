/// <summary>
/// Marker item type, matched to the Fuel category by Item.IsCategory.
/// </summary>
public class Fuel : Item
{
}
