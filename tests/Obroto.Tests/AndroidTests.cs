using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Obroto.Tests
{
    public class AndroidTests
    {
        [Fact]
        public void NextStart_HasTheSignedInEmailFilledIn()
        {
            using (var phone = Phones.Start())
            {
                phone.SignIn("clinician@obroto.test");
            }
            using (var phone = Phones.Start())
            {
                Assert.Contains("[txEmail] Email: clinician@obroto.test", phone.Screen());
            }
        }

        [Fact]
        public void ServiceAreaMap_GetsOneCirclePerAreaThroughTheRenderer()
        {
            using (var phone = Phones.Start())
            {
                phone.SignIn("clinician@obroto.test");
                phone.Tap("Close");
                phone.Menu("Settings");
                var screen = phone.Tap("Service Area");
                Assert.Equal(2, Regex.Matches(screen, "circle at ").Count);
            }
        }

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
