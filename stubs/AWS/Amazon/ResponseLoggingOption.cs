namespace Amazon
{
    /// <summary>
    /// Option for raw response logging.
    /// </summary>
    public enum ResponseLoggingOption
    {
        /// <summary>
        /// Never log the response
        /// </summary>
        Never = 0,

        /// <summary>
        /// Only log the response if there was an exception
        /// </summary>
        OnError,

        /// <summary>
        /// Always log responses.
        /// </summary>
        Always,
    }
}
