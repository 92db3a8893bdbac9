/// <summary>
/// Which player's half of the two-player screen a dot belongs to.
/// </summary>
public enum zone { bottom, upper }
