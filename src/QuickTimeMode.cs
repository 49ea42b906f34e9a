/// <summary>
/// None ends at once, Direct waits for A, Keys asks for random keys, Single repeats one random key.
/// </summary>
public enum QuickTimeMode
{
    None,
    Direct,
    Keys,
    Single
}
