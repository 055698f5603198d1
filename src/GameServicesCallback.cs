/// <summary>
/// Parameterless callback signature for game services notifications.
/// </summary>
public delegate void GameServicesCallback();
