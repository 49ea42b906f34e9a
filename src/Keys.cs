/// <summary>
/// The d-pad, then the face buttons: A, B, X and Y are the values 4 to 7 that QTE draws.
/// </summary>
public enum Keys
{
    Up,
    Down,
    Left,
    Right,
    A,
    B,
    X,
    Y
}
