namespace Planet.Service.Mail
{
    /// <summary>
    /// Checks email addresses and sends parental control mails.
    /// </summary>
    public interface IMailService
    {
        /// <summary>
        /// Method checks email via mail api
        /// </summary>
        /// <param name="email">Email</param>
        /// <returns>Valid or invalid email</returns>
        bool CheckEmail(string email);

        /// <summary>
        /// Sends a parental control confirmation code to the specified email as well 
        /// as displays the code for Apple users.
        /// </summary>
        bool SendParentalControlConfirmationCode(string email, int code);

        /// <summary>
        /// Sends a randomized new parental control password to the specified email as well 
        /// as displays the code for Apple users.
        /// </summary>
        bool SendNewParentalControlPassword(string email, string password);
    }
}
