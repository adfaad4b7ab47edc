/*
 * Signs a clinician into a fresh phone, closes the first popup, and checks the date colour
 * reported for the calendar's week view.
 */
using Xunit;

namespace Obroto.Tests
{
    public class AndroidTests
    {
        [Fact]
        public void Calendar_GetsItsColoursThroughTheRenderer()
        {
            using (var phone = Phones.Start())
            {
                phone.SignIn("clinician@obroto.test");
                phone.Tap("Close");
                Assert.Contains("calendar Week view: dates #FFFFFFFF", phone.Menu("Confirmed Signatures"));
            }
        }
    }
}
