/// <summary>
/// Tags a car as AICar, Player or Empty, using explicit codes 0 to 2.
/// </summary>
public enum CarMode
{
    AICar = 0,
    Player = 1,
    Empty = 2
}
