using UnityEngine;

/// <summary>
/// Handler signature for spawner master events, which receive one Vector3 position.
/// </summary>
public delegate void SpawnerMasterCallbackEvent( Vector3 position );
