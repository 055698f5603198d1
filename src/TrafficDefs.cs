/// <summary>
/// Handler signature for events that each carry one ChallangeCircuit argument.
/// </summary>
public delegate void ChallangeCircuitEventCallback(ChallangeCircuit circuit);
