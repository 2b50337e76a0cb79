namespace Selbenix.M_Keychain
{
    /// <summary>
    /// Wrapper for an underlying entity storing persistent name/value
    /// </summary>
    public interface IKeychain
    {
        /// <summary>
        /// Read the value linked to given key
        /// </summary>
        /// <param name="_key">The key to retrieve the value for</param>
        /// <returns>The value</returns>
        string read(string _key);

        /// <summary>
        /// Write the given name/value in storage
        /// </summary>
        /// <param name="_key">The name</param>
        /// <param name="_value">The value to store</param>
        bool write(string _key, string _value);

        /// <summary>
        /// Remove the value of the persistent storage
        /// </summary>
        /// <param name="_key">The name</param>
        void delete(string _key);
    }
}
