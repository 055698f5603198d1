namespace Amazon
{
    /// <summary>
    /// Option for resource log format.
    /// </summary>
    public enum LogMetricsFormatOption
    {
        /// <summary>
        /// Normal or standard display which is multi-line.
        /// </summary>
        Standard = 0,

        /// <summary>
        /// Display should use JSON.
        /// </summary>
        JSON,
    }
}
