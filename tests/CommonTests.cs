/*
 * Checks that MyToString keeps a decimal point while the thread culture writes decimal commas.
 */
using EltaFen;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void MyToStringIgnoresTheCurrentCulture()
        {
            Culture.German(() => Assert.Equal("125.000", (0.125 * 1000).MyToString(3)));
        }
    }
}
