/// <summary>
/// The data an event carries to a DataEventHandlerFunction.
/// </summary>
public class CEvent
{
}
