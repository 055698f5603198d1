namespace Amazon.CognitoIdentity
{
    /// <summary>
    /// Used for receiving responses in the Async methods.
    /// </summary>
    /// <typeparam name="TResponse">
    /// Response type expected by the callback.
    /// </typeparam>
    public delegate void AmazonCognitoIdentityCallback<TResponse>(AmazonCognitoIdentityResult<TResponse> result);
}
