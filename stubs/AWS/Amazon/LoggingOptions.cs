using System;

namespace Amazon
{
    /// <summary>
    /// Option for logging to hook up to.
    /// </summary>
    /// <see cref="AWSConfigs">LoggingOptions</see>
    [Flags]
    public enum LoggingOptions
    {
        /// <summary>
        /// No logging.
        /// </summary>
        None = 0,

        /// <summary>
        /// Use Log4Net logging.
        /// </summary>
        Log4Net = 1,

        /// <summary>
        /// Use the System.Diagnostics logging.
        /// </summary>
        SystemDiagnostics = 2,

        /// <summary>
        /// Use the logging built in to unity.
        /// </summary>
        UnityLogger = 4
    }
}
