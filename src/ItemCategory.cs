public enum ItemCategory
{
    Fuel,
    RawFood,
    ProcessedFood
}
