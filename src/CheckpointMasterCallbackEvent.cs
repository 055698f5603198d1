/// <summary>
/// Handler signature for checkpoint master events, which receive one CheckpointScript.
/// </summary>
public delegate void CheckpointMasterCallbackEvent(CheckpointScript checkpoint);
