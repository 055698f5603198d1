namespace Amazon.Runtime
{
    /// <summary>
    /// Used for receiving responses in the Async methods.
    /// </summary>
    /// <typeparam name="TRequest">
    /// Request type.
    /// </typeparam>
    /// <typeparam name="TResponse">
    /// Response type.
    /// </typeparam>
    public delegate void AmazonServiceCallback<TRequest, TResponse>(AmazonServiceResult<TRequest, TResponse> responseObject)
        where TRequest : AmazonWebServiceRequest
        where TResponse : AmazonWebServiceResponse;
}
