/// <summary>
/// Pairs a challenge category with a track scene to key the records dictionary. Equals and
/// GetHashCode compare both values, so a new instance, like the one Identifier returns, finds the
/// entry stored under an earlier instance with the same pair.
/// </summary>
public class ChallangePlayerPrefIdentifier
{
    private ChallangeKey _key;

    private ChallangeSceneIndex _sceneIndex;

    public ChallangePlayerPrefIdentifier(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        _key = key;

        _sceneIndex = sceneIndex;
    }

    public ChallangeKey GetKey()
    {
        return _key;
    }

    public ChallangeSceneIndex GetSceneIndex()
    {
        return _sceneIndex;
    }

    public override bool Equals(object other)
    {
        if (null == other)
        {
            return false;
        }

        return _key == (other as ChallangePlayerPrefIdentifier).GetKey() && _sceneIndex == (other as ChallangePlayerPrefIdentifier).GetSceneIndex();
    }

    public override int GetHashCode()
    {
        return _key.GetHashCode() ^ _sceneIndex.GetHashCode();
    }

    public static ChallangePlayerPrefIdentifier Identifier(ChallangeKey key, ChallangeSceneIndex sceneIndex)
    {
        return new ChallangePlayerPrefIdentifier(key, sceneIndex);
    }
}
