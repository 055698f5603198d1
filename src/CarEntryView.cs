/// <summary>
/// Display states a car entry can take, from unlocked to various purchase or challenge
/// combinations.
/// </summary>
public enum CarEntryView
{
    Unlocked,
    OneChallenge,
    TwoChallenges,
    BuyOption,
    BuyPack,
    BuyPackAndChallenge,
    BuyOnlyChallenge,
}
