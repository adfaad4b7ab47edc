using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Phone;
using Xunit;

namespace Obroto.Tests
{
    // Account jobs: sign-in, PIN, passwords, sign-up, sign-out, credentials, settings.
    public class AccountTests
    {
        static readonly byte[] Png = System.Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4z8AAAAMBAQDJ/pLvAAAAAElFTkSuQmCC");

        static string PngFile()
        {
            var path = Path.Combine(Path.GetTempPath(), "obroto-account-" + System.Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(path, Png);
            return path;
        }

        static readonly HttpClient Http = new HttpClient();

        static JObject Detail(int therapistId) => JObject.Parse(Http.GetStringAsync(
            ObrotoApi.ApiHost.WebServiceUrl + "/api/TherapistWeb/Detail/?Id=" + therapistId).Result);

        // Signs in an active account and closes the message-board popup.
        static string SignInActive(PhoneDriver phone, string email, string password = "Obroto123")
        {
            return ClosePopup(phone, phone.SignIn(email, password));
        }

        static string ClosePopup(PhoneDriver phone, string screen) => screen.Contains("-- popup MessageBoardAlert") ? phone.Tap("Close") : screen;

        static string OpenSettings(PhoneDriver phone, string button, string email = "clinician@obroto.test")
        {
            SignInActive(phone, email);
            phone.Menu("Settings");
            return phone.Tap(button);
        }

        static string SetPin(PhoneDriver phone, string pin)
        {
            phone.Menu("Settings");
            phone.Tap("PIN Login");
            phone.Pick("PinSwitch", "on");
            phone.Type("txPin", pin);
            return phone.Tap("Save");
        }

        static string Upload(PhoneDriver phone, int row, string date = null)
        {
            phone.Tap("upload.png#" + row);
            phone.Tap("ButtonSelect");
            phone.Photo(PngFile());
            if (date != null)
            {
                phone.Pick("dpExpiryDate", date);
            }
            return phone.Tap("ButtonSave");
        }

        [Theory]
        [InlineData("profile@obroto.test", "== STEP 2 - Credential Uploads")]
        [InlineData("sendback@obroto.test", "== STEP 2 - Credential Uploads")]
        [InlineData("docs@obroto.test", "Document Submitted")]
        [InlineData("signed@obroto.test", "Contract Submitted")]
        public void SignIn_RoutesTheOtherStatuses(string email, string shown)
        {
            using var phone = Phones.Start();
            Assert.Contains(shown, phone.SignIn(email));
        }

        [Fact]
        public void SignIn_RemembersTheEmail_AndResetsAnotherClinicianPin()
        {
            using (var phone = Phones.Start())
            {
                SignInActive(phone, "clinician@obroto.test");
                Assert.Contains("toast: Pin has been set successfully.", SetPin(phone, "2468"));
                var login = phone.Menu("Sign Out");
                Assert.Contains("[txEmail] Email: clinician@obroto.test", login);
                Assert.Contains("Login With Pin", login);
                SignInActive(phone, "ot@obroto.test");
                login = phone.Menu("Sign Out");
                Assert.Contains("[txEmail] Email: ot@obroto.test", login);
                Assert.DoesNotContain("Login With Pin", login);
            }
            using var next = Phones.Start();
            Assert.Contains("[txEmail] Email: ot@obroto.test", next.Screen());
        }

        [Fact]
        public void PinLogin_RightPinSignsIn_WrongPinRefused_AndEmailRemembered()
        {
            using var phone = Phones.Start();
            SignInActive(phone, "clinician@obroto.test");
            SetPin(phone, "4321");
            phone.Menu("Sign Out");
            phone.SignIn("new@obroto.test");
            phone.Toolbar("SignUpActionBar");
            phone.Answer("Sign Out");
            phone.Tap("Login With Pin");
            phone.Type("txPin", "1111");
            Assert.Contains("toast: Incorrect PIN, please try again.", phone.Tap("SIGN IN"));
            phone.Type("txPin", "4321");
            Assert.StartsWith("== Dashboard", ClosePopup(phone, phone.Tap("SIGN IN")));
            Assert.Contains("[txEmail] Email: clinician@obroto.test", phone.Menu("Sign Out"));
        }

        [Fact]
        public void ForgotPassword_ShowsTheApiAnswer_AndChecksTheEmail()
        {
            using var phone = Phones.Start();
            phone.Tap("Forgot Password?");
            phone.Type("txEmail", "");
            Assert.Contains("alert: Validation Error — Email required.", phone.Tap("ButtonPassword"));
            phone.Answer("Ok");
            phone.Type("txEmail", "abc");
            Assert.Contains("alert: Validation Error — Valid email required.", phone.Tap("ButtonPassword"));
            phone.Answer("Ok");
            phone.Type("txEmail", "nobody@obroto.test");
            Assert.Contains("toast: This e-mail address is not registered.", phone.Tap("ButtonPassword"));
            phone.Type("txEmail", "ot@obroto.test");
            Assert.Contains("toast: Your password has been sent to ot@obroto.test.", phone.Tap("ButtonPassword"));
            Assert.Contains(ObrotoApi.ApiHost.Log, l => l.StartsWith("mail to ot@obroto.test"));
        }

        [Fact]
        public void ChangePassword_NewOneSignsIn_AndTheApiChecksTheOldOne()
        {
            using var phone = Phones.Start();
            OpenSettings(phone, "Change Password", "ot@obroto.test");
            phone.Type("txOldPwd", "Obroto123");
            phone.Type("txNewPwd", "NewPass1");
            phone.Type("txConfirmPwd", "NewPass1");
            Assert.Contains("toast: Password has been changed successfully.", phone.Tap("Save"));
            phone.Menu("Sign Out");
            Assert.Contains("Incorrect email and/or password", phone.SignIn("ot@obroto.test"));
            SignInActive(phone, "ot@obroto.test", "NewPass1");
            // changed meanwhile on another device: only the API knows
            Http.PostAsync(ObrotoApi.ApiHost.WebServiceUrl + "/api/TherapistWeb/UpdatePassword/", new StringContent(
                "{\"TherapistId\":110,\"OldPassword\":\"NewPass1\",\"NewPassword\":\"Other123\"}", Encoding.UTF8, "application/json")).Wait();
            phone.Menu("Settings");
            phone.Tap("Change Password");
            phone.Type("txOldPwd", "NewPass1");
            phone.Type("txNewPwd", "Final123");
            phone.Type("txConfirmPwd", "Final123");
            Assert.Contains("toast: Old password is incorrect.", phone.Tap("Save"));
        }

        [Fact]
        public void ChangePassword_ChecksItsFields()
        {
            using var phone = Phones.Start();
            phone.SignIn("new@obroto.test");
            phone.Toolbar("SignUpActionBar");
            phone.Answer("Change Password");
            string Save(string old, string pw, string confirm)
            {
                phone.Type("txOldPwd", old);
                phone.Type("txNewPwd", pw);
                phone.Type("txConfirmPwd", confirm);
                var screen = phone.Tap("Save");
                phone.Answer("Cancel");
                return screen;
            }
            Assert.Contains("Please enter old password.", Save("", "", ""));
            Assert.Contains("Please enter new password", Save("Obroto123", "", ""));
            Assert.Contains("Please enter confirm password", Save("Obroto123", "abcdef", ""));
            Assert.Contains("Your current password is incorrect.", Save("wrong", "abcdef", "abcdef"));
            Assert.Contains("Password and Confirm Password must be the same", Save("Obroto123", "abcdef", "abcdeg"));
            Assert.Contains("Password should be at least 5 Characters", Save("Obroto123", "abc", "abc"));
        }

        [Fact]
        public void PinSetting_KeptInTheDatabase_TurnedOffAndChecked()
        {
            using var phone = Phones.Start();
            SignInActive(phone, "clinician@obroto.test");
            SetPin(phone, "1357");
            phone.Back();
            var page = phone.Tap("PIN Login");
            Assert.Contains("(PinSwitch) switch: on", page);
            Assert.Contains("Update Login PIN", page);
            phone.Type("txPin", "");
            Assert.Contains("alert: Login PIN — Required", phone.Tap("Save"));
            phone.Answer("Ok");
            phone.Type("txPin", "12");
            Assert.Contains("alert: Validation Error — Required 4 digit pin", phone.Tap("Save"));
            phone.Answer("Ok");
            Assert.DoesNotContain("[txPin]", phone.Pick("PinSwitch", "off"));
            Assert.DoesNotContain("Login With Pin", phone.Menu("Sign Out"));
        }

        [Fact]
        public void SignUpProfile_SaveAndNext_KeepsTheProfileAndPhoto()
        {
            using var phone = Phones.Start();
            phone.SignIn("new@obroto.test");
            phone.Pick("PkrBranch", "Orange County");
            phone.Pick("PkrTherapistType", "Therapist");
            phone.Pick("PkrDiscipline", "OT");
            phone.Pick("PkrState", "CA");
            phone.Type("TxAddress", "1 Harbor Way");
            phone.Type("TxCity", "Irvine");
            phone.Type("TxZip", "92602");
            phone.Type("TxPhone", "9495550123");
            phone.Tap("Select Profile Photo");
            phone.Photo(PngFile());
            Assert.Contains("toast: Record has been successfully saved.", phone.Tap("Save"));
            Assert.Contains("== STEP 2 - Credential Uploads", phone.Tap("Save and Next"));
            var profile = Detail(103);
            Assert.Equal("Irvine", (string)profile["City"]);
            Assert.Equal("Orange County", (string)profile["BranchName"]);
            Assert.Equal("949-555-0123", (string)profile["PhoneNumber"]);
            Assert.Equal(Png, Http.GetByteArrayAsync((string)profile["ProfilePhotoUrl"]).Result);
            phone.Toolbar("SignUpActionBar");
            phone.Answer("Sign Out");
            Assert.Contains("== STEP 2 - Credential Uploads", phone.SignIn("new@obroto.test"));
        }

        [Fact]
        public void SignUpProfile_ChecksEveryField()
        {
            using var phone = Phones.Start();
            phone.SignIn("new@obroto.test");
            void Check(string message)
            {
                Assert.Contains("Validation Error — " + message, phone.Tap("Save"));
                phone.Answer("Cancel");
            }
            Check("Branch required.");
            phone.Pick("PkrBranch", "Los Angeles");
            Check("Clinician type required.");
            phone.Pick("PkrTherapistType", "Therapist");
            Check("Discipline required.");
            phone.Pick("PkrDiscipline", "PT");
            phone.Type("TxFirstName", "");
            Check("First name required.");
            phone.Type("TxFirstName", "Nina");
            phone.Type("TxLastName", "");
            Check("Last name required.");
            phone.Type("TxLastName", "Patel");
            phone.Type("TxEmail", "");
            Check("Email required.");
            phone.Type("TxEmail", "nina@");
            Check("Valid email required.");
            phone.Type("TxEmail", "new@obroto.test");
            Check("Address required.");
            phone.Type("TxAddress", "1 Road");
            Check("City required.");
            phone.Type("TxCity", "Irvine");
            Check("State required.");
            phone.Pick("PkrState", "CA");
            Check("Zip code required.");
            phone.Type("TxZip", "92602");
            Check("Phone number required.");
            phone.Type("TxPhone", "12345");
            Check("Required valid phone number XXX-XXX-XXXX.");
            phone.Type("TxPhone", "9495550123");
            ObrotoApi.ApiHost.Stop();
            Assert.Contains("toast: Communication error, please try after some time.", phone.Tap("Save"));
        }

        [Fact]
        public void SignUpCredentials_UploadRequiredAndSubmit_StatusFollowsTheApi()
        {
            using var phone = Phones.Start();
            phone.SignIn("profile@obroto.test");
            Assert.Contains("Document marked with star are pending.", phone.Tap("Submit"));
            phone.Answer("Ok");
            Assert.Contains("toast: Thank you for uploading the credential", Upload(phone, 2, "12/31/2030"));
            var list = Upload(phone, 4);
            Assert.Contains("2. CPR Certification | Expiry Date: 12/31/2030", list);
            Assert.Contains("4. W-9 Form | (upload.png)", list);
            phone.Tap("Submit");
            Assert.Contains("Documents Submitted", phone.Answer("Yes"));
            phone.Tap("GO BACK TO LOGIN");
            Assert.Contains("Document Submitted", phone.SignIn("profile@obroto.test"));
        }

        [Fact]
        public void SignUpCredentials_SubmitWhenTheApiFails_ShowsTheError()
        {
            using var phone = Phones.Start();
            phone.SignIn("sendback@obroto.test");
            phone.Tap("Submit");
            ObrotoApi.ApiHost.Stop();
            var screen = phone.Answer("Yes");
            Assert.Contains("toast: Communication error, please try after some time.", screen);
            Assert.StartsWith("== STEP 2 - Credential Uploads", screen);
        }

        [Fact]
        public void CredentialUpload_ChecksFileAndDate()
        {
            using var phone = Phones.Start();
            phone.SignIn("sendback@obroto.test");
            phone.Tap("upload.png#3");
            Assert.Contains("toast: Please select file to upload", phone.Tap("ButtonSave"));
            phone.Back();
            phone.Tap("upload.png#4");
            Assert.Contains("alert: Validation Error — Please select file to upload", phone.Tap("ButtonSave"));
            phone.Answer("Ok");
            phone.Back();
            phone.Tap("upload.png#2");
            phone.Pick("dpExpiryDate", System.DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy"));
            Assert.Contains("Expiry Date should be greater than current date.", phone.Tap("ButtonSave"));
        }

        [Fact]
        public void Contract_SignatureDrawnStoredAndSubmittedWithNote()
        {
            using var phone = Phones.Start();
            phone.SignIn("contract@obroto.test");
            Assert.Contains("opened: " + ObrotoApi.ApiHost.WebURIPath + "acme/therapist/contract_106.pdf", phone.Tap("Click here to view contract"));
            phone.Tap("Click here to sign contract");
            phone.Draw("spSignature", "10,10 60,40 110,15");
            Assert.Contains("toast: Record has been saved successfully.", phone.Tap("Save"));
            var opened = phone.Tap("Click here to view signed contract").Split('\n').First(l => l.StartsWith("> opened: ")).Substring(10);
            Assert.Equal(Png.Take(8), Http.GetByteArrayAsync(opened).Result.Take(8));
            phone.Type("EntryComment", "Signed & ready");
            Assert.Contains("Contract Submitted", phone.Tap("Submit"));
            Assert.Equal("Signed & ready", (string)Detail(106)["ContractComment"]);
            phone.Tap("GO BACK TO LOGIN");
            Assert.Contains("Contract Submitted", phone.SignIn("contract@obroto.test"));
        }

        [Fact]
        public void SignOut_FromSideMenuSignUpMenuAndThankyou()
        {
            using var phone = Phones.Start();
            SignInActive(phone, "clinician@obroto.test");
            Assert.StartsWith("== Login", phone.Menu("Sign Out"));
            phone.SignIn("profile@obroto.test");
            Assert.Contains("choices: Change Password / Profile / Sign Out / Cancel", phone.Toolbar("SignUpActionBar"));
            Assert.StartsWith("== Login", phone.Answer("Sign Out"));
            phone.SignIn("docs@obroto.test");
            Assert.StartsWith("== Login", phone.Tap("GO BACK TO LOGIN"));
        }

        [Fact]
        public void Credentials_ExpiredBannerPopupAndUploadClearIt()
        {
            using var phone = Phones.Start();
            SignInActive(phone, "clinician@obroto.test");
            var popup = phone.Tap("Expired Credential/s, Click Here to View");
            Assert.Contains("1. CPR Certification | Expired Date:", popup);
            Assert.StartsWith("== Credentials", phone.Tap("Update Credentials"));
            var list = Upload(phone, 2, "12/31/2030");
            Assert.Contains("2. CPR Certification | Expiry Date: 12/31/2030 | (upload.png) upload.png | (view_files.png) view_files.png | Waiting for approval", list);
            Assert.DoesNotContain("Expired Credential", phone.Menu("Dashboard"));
        }

        [Fact]
        public void SettingsProfile_KeepsTheNotes_AndChecksTheFields()
        {
            using var phone = Phones.Start();
            Assert.Contains("Clinician  Notes", OpenSettings(phone, "Edit Profile"));
            phone.Type("TxPhone", "123");
            Assert.Contains("Required valid phone number XXX-XXX-XXXX.", phone.Tap("Save"));
            phone.Answer("Cancel");
            phone.Type("TxPhone", "2135550199");
            phone.Type("TxCity", "");
            Assert.Contains("City required.", phone.Tap("Save"));
            phone.Answer("Cancel");
            phone.Type("TxCity", "Pasadena");
            phone.Type("EditorProfileNote", new string('n', 260));
            Assert.Contains("toast: Record has been successfully saved.", phone.Tap("Save"));
            Assert.Equal(250, ((string)Detail(101)["ClinicianNotes"]).Length);
            phone.Back();
            Assert.Contains("[TxCity] City: Pasadena", phone.Tap("Edit Profile"));
            phone.Back();
            ObrotoApi.ApiHost.Stop();
            phone.Tap("Edit Profile");
            Assert.False(Phones.Loading);
        }

        [Fact]
        public void ServiceArea_UpdateAddsACircle()
        {
            using var phone = Phones.Start();
            Assert.Equal(2, Circles(OpenSettings(phone, "Service Area")));
            phone.Tap("Update");
            phone.Type("txAddress3", "9 Pine Rd, Burbank");
            phone.Type("txZipCode3", "91502");
            phone.Type("txDistanceInMiles3", "5");
            var map = phone.Tap("Save");
            Assert.Contains("toast: Record has been updated successfully.", map);
            Assert.Equal(3, Circles(map));
            Assert.Contains("circle at 34.052235,-118.243683 radius 24140 m", map);
            Assert.Contains("radius 8047 m", map);
        }

        static int Circles(string screen) => screen.Split('\n').Count(l => l.Trim().StartsWith("circle at"));

        [Fact]
        public void ServiceAreaUpdate_ChecksTheRows()
        {
            using var phone = Phones.Start();
            OpenSettings(phone, "Service Area");
            phone.Tap("Update");
            phone.Type("txAddress3", "9 Pine Rd");
            Assert.Contains("toast: All values for third row required.", phone.Tap("Save"));
            phone.Type("txZipCode3", "abc");
            phone.Type("txDistanceInMiles3", "5");
            Assert.Contains("toast: Please Enter Intger Values.", phone.Tap("Save"));
            phone.Type("txZipCode3", "91502");
            phone.Type("txDistanceInMiles5", "3");
            Assert.Contains("toast: All values for fifth row required.", phone.Tap("Save"));
            phone.Type("txDistanceInMiles5", "");
            phone.Type("txAddress1", "");
            Assert.Contains("toast: All values for first row required.", phone.Tap("Save"));
        }
    }
}
