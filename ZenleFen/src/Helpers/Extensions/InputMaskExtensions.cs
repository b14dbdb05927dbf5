using System.Linq;

namespace ZenleFen.Helpers.Extensions
{
    /// <summary>
    /// Input masks applied while the user types.
    /// </summary>
    public static class InputMaskExtensions
    {
        /// <summary>
        /// Formats the digits typed so far as a US phone number, e.g. "5551234567" becomes
        /// "555-123-4567" and "55512" becomes "555-12". Anything after the tenth digit is dropped.
        /// </summary>
        public static string PhoneNumberFormatter(this string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
                return phoneNumber;

            var digits = new string(phoneNumber.Where(char.IsDigit).Take(10).ToArray());
            if (digits.Length <= 3)
                return digits;
            if (digits.Length <= 6)
                return digits.Substring(0, 3) + "-" + digits.Substring(3);
            return digits.Substring(0, 3) + "-" + digits.Substring(3, 3) + "-" + digits.Substring(6);
        }
    }
}
