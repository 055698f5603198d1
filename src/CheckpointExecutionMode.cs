/// <summary>
/// Checkpoint execution choice among None, Secuential and Random, with None as the default.
/// </summary>
public enum CheckpointExecutionMode
{
	None,
	Secuential,	
	Random
}
