using System;

namespace Amazon.Runtime
{
    /// <summary>
    /// Delegate for the ExceptionEvent.
    /// </summary>
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);
}
