namespace ZenleFen
{
    /// <summary>
    /// Returns whether the dial request could be started.
    /// </summary>
    public interface IDialer
    {
        /// <summary>
        /// Method to dial
        /// </summary>
        bool Dial(string number);
    }
}
