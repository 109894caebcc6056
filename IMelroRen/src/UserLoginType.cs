namespace IMelroRen
{
    /// <summary>
    /// Brugertype
    /// </summary>
    public enum UserLoginType
    {
        /// <summary>
        /// Ingen login
        /// </summary>
        None = 0,

        /// <summary>
        /// Brugernavn og password fra Bririzalogin
        /// </summary>
        Password = 1,

        /// <summary>
        /// Active Directory
        /// </summary>
        Ad = 2
    }
}
