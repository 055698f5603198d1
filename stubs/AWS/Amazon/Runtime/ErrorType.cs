namespace Amazon.Runtime
{
    /// <summary>
    /// Defines if the error was caused by a problem in the request or response.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// The cause of the problem was with the request itself.
        /// </summary>
        Sender, 
        /// <summary>
        /// The cause of the problem lies in receiving the data back.
        /// </summary>
        Receiver, 
        /// <summary>
        /// The cause of the problem is Unknown.
        /// </summary>
        Unknown
    }
}
