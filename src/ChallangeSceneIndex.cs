/// <summary>
/// Twelve scenes, four per family in ChallangeKey's order, so value / 4 gives the family. For
/// example, _2Game_Radar_03 is 6, and 6 / 4 = 1, which is Radar.
/// </summary>
public enum ChallangeSceneIndex
{
    _2Game_Trial_01,
    _2Game_Trial_02,
    _2Game_Trial_03,
    _2Game_Trial_04,

    _2Game_Radar_01,
    _2Game_Radar_02,
    _2Game_Radar_03,
    _2Game_Radar_04,

    _2Game_Crashable_01,
    _2Game_Crashable_02,
    _2Game_Crashable_03,
    _2Game_Crashable_04,
}
