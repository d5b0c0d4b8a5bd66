/*
 * Checks that NvdaOutput reports unavailable where NVDA is not running.
 */
using AccessibleOutput;
using Xunit;

namespace ScientificCalculator.Tests
{
    public class NvdaOutputTests
    {
        [Fact]
        public void NvdaIsUnavailableWithoutNvda()
        {
            Assert.False(new NvdaOutput().IsAvailable());
        }
    }
}
