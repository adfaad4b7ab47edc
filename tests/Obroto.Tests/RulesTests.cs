/*
 * Checks the static input validators, the date-format helpers and the response result's status
 * code with plain asserts, without a phone or a server.
 */
using System.Net;
using Obroto.Services;
using Obroto.Utility;
using Xunit;

namespace Obroto.Tests
{
    public class RulesTests
    {
        [Fact]
        public void Validators_CheckEmailPhoneNumbersAndLength()
        {
            Assert.True(Validators.Email("clinician@obroto.test"));
            Assert.False(Validators.Email("abc"));
            Assert.False(Validators.Email(""));
            Assert.True(Validators.Phone("555-123-4567"));
            // Phone accepts only the dashed form, so the same ten digits without dashes fail.
            Assert.False(Validators.Phone("5551234567"));
            // The formatter turns a bracketed, spaced ten-digit number into the dashed form, but
            // gives back a five-digit input unchanged.
            Assert.Equal("555-123-4567", Validators.FormatPhoneNumber("(555) 123 4567"));
            Assert.Equal("12345", Validators.FormatPhoneNumber("12345"));
            Assert.True(Validators.ContainNumber("75201"));
            Assert.False(Validators.ContainNumber("75a01"));
            Assert.True(Validators.LengthCountTO5("abcde"));
            Assert.False(Validators.LengthCountTO5("abcd"));
        }

        [Fact]
        public void DataFormat_GivesMMddyyyyAndTheNoDateValue()
        {
            Assert.Equal("03/07/2026", DataFormat.DateToString("2026-03-07T10:30:00"));
            // Null and unparseable input both yield the 01/01/0001 value instead of throwing.
            Assert.Equal("01/01/0001", DataFormat.DateToString(null));
            Assert.Equal("01/01/0001", DataFormat.ToMMddyyyy("not a date"));
            Assert.Equal(new System.DateTime(2026, 12, 1), DataFormat.ToDateTime("12/01/2026"));
        }

        [Fact]
        public void ResponseCode_SetFromHttpStatusComparesWithInt()
        {
            var result = new WebServiceResponseResult();
            // A new result does not compare equal to 200. The property takes an HttpStatusCode and
            // compares with a plain int.
            Assert.False(result.responseCode == 200);
            result.responseCode = HttpStatusCode.OK;
            Assert.True(result.responseCode == (int)HttpStatusCode.OK);
            result.responseCode = HttpStatusCode.NotFound;
            Assert.True(result.responseCode != 200);
        }
    }
}
