/// <summary>
/// Raised for each button that went down this frame.
/// </summary>
public delegate void OnButtonDown(Keys key);
