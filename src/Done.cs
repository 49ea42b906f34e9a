/// <summary>
/// Raised once when a quick-time challenge ends, with whether it succeeded.
/// </summary>
public delegate void Done(bool success);
