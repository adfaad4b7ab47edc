/*
 * Drives the app through a Phones harness that starts it, reads the current screen as text, types
 * into named fields, taps labelled controls and answers alerts. Each test starts its own phone
 * inside a using block, so it is disposed when the test ends.
 */
using System;
using System.Linq;
using Xunit;

namespace Obroto.Tests
{
    public class StartTests
    {
        [Fact]
        public void App_StartsOnLogin()
        {
            using (var phone = Phones.Start())
            {
                var screen = phone.Screen();
                Assert.StartsWith("== Login", screen);
                Assert.Contains("[txEmail] Email:", screen);
                Assert.Contains("[txPassword] Password:", screen);
                Assert.Contains("SIGN IN", screen);
            }
        }

        [Fact]
        public void SignIn_ChecksEmailAndPassword()
        {
            using (var phone = Phones.Start())
            {
                // Each tap reports only the first failing check, so each input is fixed in turn.
                // The alert is answered before typing again.
                phone.Type("txEmail", "");
                Assert.Contains("alert: Validation Error — Email required.", phone.Tap("SIGN IN"));
                phone.Answer("Ok");
                phone.Type("txEmail", "abc");
                Assert.Contains("Valid email required.", phone.Tap("SIGN IN"));
                phone.Answer("Ok");
                phone.Type("txEmail", "clinician@obroto.test");
                Assert.Contains("Password required.", phone.Tap("SIGN IN"));
            }
        }

        [Fact]
        public void ForgotPasswordAndOfflineSignature_OpenFromLogin()
        {
            using (var phone = Phones.Start())
            {
                Assert.StartsWith("== Forgot Password", phone.Tap("Forgot Password?"));
                Assert.StartsWith("== Login", phone.Back());
                Assert.StartsWith("== Offline Signatures", phone.Tap("Offline Signature"));
            }
        }

        [Fact]
        public void EveryPage_LoadsItsXaml()
        {
            using (var phone = Phones.Start())
            {
                // Takes only concrete Page types with a public parameterless constructor, because
                // Activator.CreateInstance needs one.
                var pages = typeof(Obroto.App).Assembly.GetTypes()
                    .Where(t => typeof(Xamarin.Forms.Page).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);
                var failed = pages.Where(t =>
                {
                    try
                    {
                        // Construction runs through phone.Do. Any exception marks the page as
                        // failed, and its name is collected.
                        phone.Do(() => Activator.CreateInstance(t));
                        return false;
                    }
                    catch
                    {
                        return true;
                    }
                }).Select(t => t.Name).ToList();
                // Keeps the empty-failures check from passing when too few pages are found.
                Assert.True(pages.Count() > 30);
                Assert.Empty(failed);
            }
        }
    }
}
