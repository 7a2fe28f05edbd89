using Xunit;

namespace FenlaFen.Math.Tests
{
    public class NumberTests
    {
        [Fact]
        public void AddsTwoNumbers()
        {
            Number n = new Number(2);
            n.Add(new Number(3));
            Assert.Equal(5m, n.Value);
        }
    }
}
