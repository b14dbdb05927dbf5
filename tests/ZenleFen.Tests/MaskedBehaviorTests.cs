/*
 * `MaskedBehavior.RemoveCountryCode` strips every "+1" and "+52" from a number, wherever it
 * occurs, and turns null into an empty string.
 */
using ZenleFen.Behaviors;
using Xunit;

namespace ZenleFen.Tests
{
    public class MaskedBehaviorTests
    {
        [Fact]
        public void RemoveCountryCode_StripsEveryUsAndMexicanPrefix()
        {
            var behavior = new MaskedBehavior();

            Assert.Equal("5551234", behavior.RemoveCountryCode("+15551234"));
            Assert.Equal("5512345678", behavior.RemoveCountryCode("+52551234+15678"));
            Assert.Equal(string.Empty, behavior.RemoveCountryCode(null));
        }
    }
}
