/*
 * Checks the number labels produced by TubeTycoon.ZamianaStrukturyLiczby for each magnitude band,
 * up to the ">100 Mld" cap.
 */
using IxsaNia;
using Xunit;

public class NumberLabelTests
{
    [Theory]
    [InlineData(999f, "999")]
    [InlineData(4321f, "4 321")]
    [InlineData(12345f, "12.3 K")]
    [InlineData(123456f, "123.4 K")]
    [InlineData(1234567f, "1.23 M")]
    [InlineData(12345678f, "12.3 M")]
    [InlineData(123456789f, "123.4 M")]
    [InlineData(1234567890f, "1.23 Mld")]
    [InlineData(12345678900f, "12.3 Mld")]
    [InlineData(123456789000f, ">100 Mld")]
    public void EachRangeHasItsLabel(float value, string label)
    {
        // Digits are cut, not rounded: 123456 gives "123.4 K", not 123.5, and below 10000 only a
        // thousands space is added.
        Assert.Equal(label, TubeTycoon.ZamianaStrukturyLiczby(value));
    }
}
