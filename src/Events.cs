/// <summary>
/// Shared callback signatures: one taking a CEvent, three parameterless ones, and
/// InternetTimeIsReady, which receives a DateTime.
/// </summary>
public delegate void DataEventHandlerFunction(CEvent e);
public delegate void EventHandlerFunction();
public delegate void FinishCallback();
public delegate void TimeOver();
public delegate void InternetTimeIsReady(System.DateTime time);
