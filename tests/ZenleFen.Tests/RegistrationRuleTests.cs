/*
 * These theories check each field validator of `UserRegistrationService` against fixed good and
 * bad inputs. Each expected flag follows that validator's own sense of true, so cases can't be
 * copied between validators without checking which way round they read.
 */
using ZenleFen.ZalvoLix;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>The registration and profile field rules; most of them return true for an invalid value.</summary>
    public class RegistrationRuleTests
    {
        /// <summary>
        /// xUnit constructs the class for each case, so every case gets a fresh service.
        /// </summary>
        readonly UserRegistrationService rules = new UserRegistrationService();

        /// <summary>
        /// Only "+1", a space and 3-3-4 digits with dashes pass. The same digits without the space
        /// or dashes, or with +52, are refused.
        /// </summary>
        [Theory]
        [InlineData("+1 555-123-4567", false)]
        [InlineData("+15551234567", true)]
        [InlineData("+1 5551234567", true)]
        [InlineData("555-123-4567", true)]
        [InlineData("+52 555-123-4567", true)]
        public void PhoneWithAreaCode_OnlyPlusOneSpaceAndDashes(string phone, bool invalid) =>
            Assert.Equal(invalid, rules.PhoneNumbervalidation(phone));

        /// <summary>
        /// Exactly 3-3-4 digits joined by dashes pass. Spaces, no separators, a country code or a
        /// short last group are refused.
        /// </summary>
        [Theory]
        [InlineData("555-123-4567", false)]
        [InlineData("5551234567", true)]
        [InlineData("555 123 4567", true)]
        [InlineData("+1 555-123-4567", true)]
        [InlineData("555-123-456", true)]
        public void PhoneWithoutAreaCode_OnlyThreeThreeFourDigitsWithDashes(string phone, bool invalid) =>
            Assert.Equal(invalid, rules.PhoneNumbervalidationWithoutCodeArea(phone));

        /// <summary>
        /// Only unaccented letters and spaces pass, so "José", an apostrophe, a digit, empty and
        /// null are all refused.
        /// </summary>
        [Theory]
        [InlineData("Anne Marie", false)]
        [InlineData("José", true)]
        [InlineData("O'Neil", true)]
        [InlineData("R2", true)]
        [InlineData("", true)]
        [InlineData(null, true)]
        public void FirstName_LettersAndSpacesOnly(string name, bool invalid) =>
            Assert.Equal(invalid, rules.FirstNamevalidation(name));

        /// <summary>
        /// Unlike the first name, an apostrophe is allowed here. Accented letters and digits are
        /// still refused.
        /// </summary>
        [Theory]
        [InlineData("O'Neil", false)]
        [InlineData("Van Dyke", false)]
        [InlineData("Diaz2", true)]
        [InlineData("Núñez", true)]
        [InlineData("", true)]
        [InlineData(null, true)]
        public void LastName_LettersSpacesAndApostrophe(string name, bool invalid) =>
            Assert.Equal(invalid, rules.LastNameValidation(name));

        // EmailFormatValiadtion returns true for a valid address; EmailUIvalidation, on top of it, true for an invalid one.
        [Theory]
        [InlineData("nora@diazhauling.com", true)]
        [InlineData(" nora.diaz+fleet@mail.diazhauling.co ", true)]
        [InlineData("nora@diazhauling", false)]
        [InlineData("nora@diazhauling.company", false)]
        [InlineData("nora@d.com", false)]
        [InlineData("nora diaz@diazhauling.com", false)]
        [InlineData("nora@@diazhauling.com", false)]
        public void EmailFormat_NameAtDomainWithShortTopLevel(string email, bool valid)
        {
            // Surrounding spaces, a plus tag and a subdomain still pass. A seven-letter top level,
            // a one-letter domain label, a missing top level, a space and a doubled @ all fail.
            Assert.Equal(valid, rules.EmailFormatValiadtion(email));
            // For non-empty input the UI check is the exact opposite of the format check.
            Assert.Equal(!valid, rules.EmailUIvalidation(email));
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        public void EmailUI_RefusesAnEmptyAddress(string email) => Assert.True(rules.EmailUIvalidation(email));

        // The pattern is a Canadian postal code, and a value matching it is the one refused.
        [Theory]
        [InlineData("33101", false)]
        [InlineData("K1A0B1", true)]
        [InlineData("", true)]
        [InlineData(null, true)]
        public void Zip_RefusesEmptyAndPostalCodePattern(string zip, bool invalid) =>
            Assert.Equal(invalid, rules.ZIPCodevalidation(zip));

        /// <summary>
        /// The long case puts every accepted symbol into one password. A space, "ß" and "%" are
        /// each enough to refuse a password.
        /// </summary>
        [Theory]
        [InlineData("Nora#Diaz77", false)]
        [InlineData("a-b!c@d$e^f&g*(h),i_j+k=l:m<n>o{p}q.r?s~t|u\"", false)]
        [InlineData("Nora Diaz77", true)]
        [InlineData("Noraß77", true)]
        [InlineData("Nora%77", true)]
        [InlineData("", true)]
        [InlineData(null, true)]
        public void Password_ListedCharactersOnly(string password, bool invalid) =>
            Assert.Equal(invalid, rules.Passwordvalidation(password));

        // These two return true for a valid number.
        [Theory]
        [InlineData("00012345", true)]
        [InlineData("0", true)]
        [InlineData("1234A", false)]
        [InlineData("12 34", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void LesseeAndAccountNumbers_DigitsOnly(string number, bool valid)
        {
            // Leading zeros and a lone "0" pass. Letters, spaces, empty and null all fail, and
            // both methods agree on every case.
            Assert.Equal(valid, rules.LesseeNumbervalidation(number));
            Assert.Equal(valid, rules.AccountNumbervalidation(number));
        }
    }
}
