using System.Globalization;
using System.Threading;
using EltaFen;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void MyToStringIgnoresTheCurrentCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("125.000", (0.125 * 1000).MyToString(3));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
