using Xunit;

namespace CSampler_Pro.Tests
{
    public class ProgramaTests
    {
        [Fact]
        public void Placeholder()
        {
        }
    }
}
