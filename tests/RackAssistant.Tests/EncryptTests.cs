/*
 * Checks that Encrypt.md5 gives the lowercase hex digest of "abc" and that verify rejects one
 * fixed wrong code.
 */
using Xunit;

namespace RackAssistant.Tests
{
    public class EncryptTests
    {
        [Fact]
        public void Md5IsLowerCaseHex()
        {
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Encrypt.md5("abc"));
        }

        [Fact]
        public void VerifyRefusesAWrongCode()
        {
            Assert.False(Encrypt.verify("abc", "0000000000"));
        }
    }
}
