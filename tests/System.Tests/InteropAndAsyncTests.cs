using Xunit;

namespace System.Tests
{
    // 008's primitive conversion of the expression interpreter (System.Linq.jvm).
    public class ConversionTests
    {
        [Fact]
        public void ConvertsAValueOfTheSourceTypeToADifferentTarget()
        {
            Assert.Equal(5, Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(short), typeof(int), (short)5));
            Assert.Equal(3L, Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(double), typeof(long), 3.7));
            Assert.Equal((byte)255, Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(int), typeof(byte), -1));
            Assert.Equal('A', Linq.jvm.Conversion.ConvertPrimitiveUnChecked(typeof(int), typeof(char), 65));
        }
    }
}
