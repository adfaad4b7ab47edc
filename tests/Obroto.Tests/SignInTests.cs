/*
 * Signs in through the phone driver with seeded accounts and checks where each one lands: the
 * dashboard with counts from the API, the login error toast, or the sign-up step that matches the
 * account's state.
 */
using Xunit;

namespace Obroto.Tests
{
    public class SignInTests
    {
        [Fact]
        public void ActiveClinician_ReachesDashboardWithCountsFromTheApi()
        {
            using (var phone = Phones.Start())
            {
                var screen = phone.SignIn("clinician@obroto.test");
                Assert.StartsWith("== Dashboard", screen);
                // Each count is shown as "(n)" on the line above its label. The 4 and 2 come from
                // the API's seeded data.
                Assert.Contains("(4)\nActive Patients", screen);
                Assert.Contains("(2)\nNew Patient Requests", screen);
            }
        }

        [Fact]
        public void WrongPasswordAndRefusedAccounts_ShowTheLoginError()
        {
            using (var phone = Phones.Start())
            {
                Assert.Contains("toast: Incorrect email and/or password. Please try again.", phone.SignIn("clinician@obroto.test", "wrong"));
                // An inactive account gets the same message as a wrong password, on the same phone
                // after the failed attempt.
                Assert.Contains("toast: Incorrect email and/or password. Please try again.", phone.SignIn("inactive@obroto.test"));
            }
        }

        [Theory]
        [InlineData("new@obroto.test", "== STEP 1 - Complete Your Profile")]
        [InlineData("applied@obroto.test", "Application Submitted")]
        [InlineData("contract@obroto.test", "== STEP 3 - Sign Contract")]
        public void SignUpAccounts_LandOnTheirStep(string email, string shown)
        {
            // Each account gets a fresh phone, so the step shown depends only on that account.
            using (var phone = Phones.Start())
            {
                Assert.Contains(shown, phone.SignIn(email));
            }
        }
    }
}
