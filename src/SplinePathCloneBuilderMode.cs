/// <summary>
/// Choice between CloneIndividual and CloneGroup, with CloneIndividual as zero and the default.
/// </summary>
public enum SplinePathCloneBuilderMode
{
	CloneIndividual,
	CloneGroup
}
