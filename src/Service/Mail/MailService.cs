namespace Planet.Service.Mail
{
    using System.Text.RegularExpressions;
    using Planet.Tools;

    /// <summary>
    /// Email for parental control: an address is checked by its form alone, and sending a mail
    /// always answers not sent.
    /// </summary>
    public class MailService : IMailService
    {
        /// <summary>
        /// One "@", a local part and a dotted domain, with no spaces.
        /// </summary>
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public bool CheckEmail(string email)
        {
            return !string.IsNullOrEmpty(email) && EmailPattern.IsMatch(email);
        }

        public bool SendParentalControlConfirmationCode(string email, int code)
        {
            return NotSent(email);
        }

        public bool SendNewParentalControlPassword(string email, string password)
        {
            return NotSent(email);
        }

        private static bool NotSent(string email)
        {
            SLogger.LogWarning(SLogger.LogComponents.IO, () => "No mail service: nothing sent to " + email);
            return false;
        }
    }
}
