namespace ZenleFen.Utils
{
    /// <summary>
    /// Serves as a delegate for when validating a driver by Driver Login
    /// </summary>
    internal interface IValidateDriver<T> where T : class
    {
        /// <summary>
        /// Contains driver validation rules for when driver logs in or scans
        /// </summary>
        /// <param name="entry">a driver scan entry</param>
        /// <param name="HasSharedAccount">true/false whether the user has shared accounts. User will default to being a Driver user/has no shared accounts</param>
        /// <returns>returns response as to whether validation was successful or not</returns>
        bool Validate(T entry, bool HasSharedAccount = false);
    }
}
