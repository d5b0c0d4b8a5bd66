using System;
using System.IO;
using BrileDex;
using Xunit;

namespace ScientificCalculator.Tests
{
    public class AuthenticationTests
    {
        [Fact]
        public void IsAuthenticatedIsFalseWithoutAKeyFile()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + "key.txt");

            Assert.False(Authentication.IsAuthenticated(1, path));
        }

        [Fact]
        public void GetVisableIdReadsTheIdBehindAQuestion()
        {
            // Built as Question builds it: a digit inserted at today's UTC day % 8, a letter
            // appended.
            int day = DateTime.UtcNow.Day;
            string question = "12312312".Insert(day % 8, "9") + Convert.ToChar(day % 26 + 64);

            // Each digit is |((digit + sum of the digits before it) % 10) - 10|.
            Assert.Equal("97431875", Authentication.GetVisableId(question));
        }
    }
}
