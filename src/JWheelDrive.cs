/// <summary>
/// J vehicle wheel drive.
/// </summary>
public enum JWheelDrive {Front,Back,All};
