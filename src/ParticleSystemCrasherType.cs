/// <summary>
/// Selects None or Sparks as the crash particle type, with None as the default.
/// </summary>
public enum ParticleSystemCrasherType
{
	None,
	Sparks
}
