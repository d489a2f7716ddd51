/*
 * Checks NumberClass, which stores a float numBase and an integer cifang, through arithmetic,
 * comparisons, zero and negative results, values beyond float and double range, and the short text
 * form with its Parse round trip. Worked values pin down the representation: 999999 keeps cifang
 * 0, adding 1 gives cifang 6, and 2^200, about 1.61 × 10^60, has cifang 60 and prints "1.61ap".
 * Dividing one NumberClass by another returns a plain float, which the tests use to compare
 * values.
 */
using Xunit;

namespace Tests
{
    public class NumberClassTests
    {
        static NumberClass N(float v) { return new NumberClass(v); }

        [Fact]
        public void ArithmeticOnSmallValuesIsPlain()
        {
            Assert.Equal(3450f, (N(3000) + N(450)).numBase);
            Assert.Equal(2550f, (N(3000) - N(450)).numBase);
            Assert.Equal(30f, (N(150) * 0.2f).numBase);
            Assert.Equal(0.8f, (N(12) / 15).numBase, 5);
            // Division by a NumberClass gives a float, here 3 / 12 = 0.25.
            Assert.Equal(0.25f, N(3) / N(12), 5);
            Assert.Equal(0, (N(999999) * 1f).cifang);
            Assert.Equal(6, (N(999999) + N(1)).cifang);
            Assert.True(N(2) > N(1) && N(1) < N(2) && N(2) >= N(2) && N(2) <= N(2));
            Assert.False(N(2) > N(2));
        }

        [Fact]
        public void SubtractingToOrPastZeroMeetsTheDeathCheck()
        {
            // About 1.32 × 10^13; subtracting it from itself must give numBase 0 and cifang 0,
            // printed "0".
            NumberClass hp = NumberClass.Pow(2, 40) * 12f;
            NumberClass zero = hp - hp;
            Assert.True(zero.numBase == 0 && zero.cifang == 0);
            Assert.Equal("0", zero.ToString());
            foreach (NumberClass over in new[] { N(5) - N(7), hp - hp * 2f })
            {
                // Results below zero keep cifang 0 with a negative numBase and print with a
                // leading minus.
                Assert.True(over.numBase < 0 && over.cifang == 0);
                Assert.StartsWith("-", over.ToString());
            }
            Assert.DoesNotContain("-", hp.ToString());
            // Dividing by a default NumberClass gives 0 rather than infinity.
            Assert.Equal(0f, N(3) / new NumberClass());
        }

        [Fact]
        public void GrowsPastFloatRange()
        {
            NumberClass big = NumberClass.Pow(2, 200);
            Assert.Equal(60, big.cifang);
            Assert.True(big > NumberClass.Pow(2, 199) && NumberClass.Pow(2, 199) < big);
            // 2^199 + 2^199 = 2^200, so the ratio is 1.
            Assert.Equal(1f, (NumberClass.Pow(2, 199) + NumberClass.Pow(2, 199)) / big, 5);
            Assert.True(big + N(1000) >= big);
            Assert.Equal("1.61ap", big.ToString());
            // 2^2000 is about 1.15 × 10^602, past double's range, yet it still compares and
            // divides: 2^2000 / 2^1999 = 2.
            Assert.True(NumberClass.Pow(2, 2000) > NumberClass.Pow(2, 1999));
            Assert.Equal(2f, NumberClass.Pow(2, 2000) / NumberClass.Pow(2, 1999), 4);
        }

        [Theory]
        [InlineData(0.8f, "0.8")]
        [InlineData(999f, "999")]
        [InlineData(3450f, "3.45K")]
        [InlineData(153600f, "153.6K")]
        [InlineData(15000000f, "15M")]
        [InlineData(-3f, "-3")]
        public void ShortFormReadsBack(float value, string text)
        {
            Assert.Equal(text, N(value).ToString());
            // Dividing by N(1) turns the parsed value back into a float, compared to three
            // decimals.
            Assert.Equal(value, NumberClass.Parse(text) / N(1), 3);
        }

        [Fact]
        public void ParseReadsUnitsAndPlainIntegers()
        {
            Assert.Equal(450f, NumberClass.Parse("450").numBase);
            foreach (int exp in new[] { 60, 100, 200, 2000, 7000 })
            {
                NumberClass v = NumberClass.Pow(2, exp);
                Assert.Equal(1f, NumberClass.Parse(v.ToString()) / v, 2);
            }
            // "1000T" comes back as "1aa", so 1000 of unit T carries over into the next unit, aa.
            Assert.Equal("1aa", NumberClass.Parse("1000T").ToString());
        }
    }
}
