/*
 * Checks that a listed lower-case element name maps to its display name, while a name that differs
 * from the listed text, even only in case, comes back unchanged.
 */
using _dependencies.CyneVik.ReIconed_2.Scripts.Porting;
using Xunit;

namespace Tests.Porting
{
    public class Ps5ElementIdentifierFixerTest
    {
        [Fact]
        public void ListedNamesMapToTheirDisplayNameAndOthersStayAsTheyAre()
        {
            Assert.Equal("Cross", Ps5ElementIdentifierFixer.Fix("cross button"));
            Assert.Equal("Right Stick X+", Ps5ElementIdentifierFixer.Fix("right stick x+"));
            Assert.Equal("Cross Button", Ps5ElementIdentifierFixer.Fix("Cross Button"));
        }
    }
}
