/// <summary>
/// Choice among Clamp, Loop and PingPong handling, with Clamp as zero and the default.
/// </summary>
public enum CurvyClamping
{
	Clamp,
	Loop,
	PingPong
}
