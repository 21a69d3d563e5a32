using Xunit;

namespace CYLAVIO.Tests
{
    public class RunningMedianTests
    {
        [Fact]
        public void Placeholder() { }
    }
}
