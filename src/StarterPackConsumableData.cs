/// <summary>
/// The starter pack's consumable part, kept on the Manager.
/// </summary>
[System.Serializable]
public class StarterPackConsumableData
{
}
