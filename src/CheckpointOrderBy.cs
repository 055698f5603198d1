/// <summary>
/// Checkpoint ordering choice: None, ByNumber or ByName, with None as zero.
/// </summary>
public enum CheckpointOrderBy
{
	None,
	ByNumber,
	ByName
}
