/*
 * Checks each easing formula at the end points 0 and 1, then checks sample inputs for the In, Out
 * and default modes against their closed forms.
 */
using Galsavel.Framework.Easing;
using Xunit;

namespace Galsavel.Framework.Tests.Core
{
    public class EasingTests
    {
        // F8: each formula starts at 0 and ends at 1; In/Out/InOut shape the curve.
        [Fact]
        public void FormulasEaseFromZeroToOne()
        {
            var eases = new EasingFormula[] { new BackEase(), new ElasticEase(), new CubicEase(), new QuadraticEase(), new ExponentialEase(2) };
            foreach (var ease in eases)
            {
                Assert.Equal(0.0, ease.Ease(0), 6);
                Assert.Equal(1.0, ease.Ease(1), 6);
            }

            // Cubic In at 0.5 is 0.5³ = 0.125, and Out mirrors it as 1 − 0.125 = 0.875.
            Assert.Equal(0.125, new CubicEase(EaseMode.In).Ease(0.5), 6);
            Assert.Equal(0.875, new CubicEase(EaseMode.Out).Ease(0.5), 6);
            // The default QuadraticEase gives 0.875 at 0.75, the same as the InOut quadratic 1 −
            // 2·0.25².
            Assert.Equal(0.5 + 0.75 / 2, new QuadraticEase().Ease(0.75), 6);
            // Exponential In with exponent 2 at 0.5 is (e^(2·0.5) − 1)/(e² − 1), about 0.269.
            Assert.Equal((System.Math.Exp(1) - 1) / (System.Math.Exp(2) - 1), new ExponentialEase(2, EaseMode.In).Ease(0.5), 6);
            // Back In dips below zero near the start, as here at 0.3.
            Assert.True(new BackEase(1, EaseMode.In).Ease(0.3) < 0);
        }
    }
}
