using System;
using System.Linq;
using VirtualDyno;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CalculateTests
{
    [Fact]
    public void Speed()
    {
        // 3000 rpm, a 26 inch tire and 1.0 x 3.73 gearing: about 62.2 mph.
        double expected = 3000.0 * 26 / (1.0 * 3.73 * 336);
        Assert.Equal(expected, Calculate.MPH(3000, 1.0, 3.73, 26), 9);
        Assert.Equal(expected, Statics.MPH(3000, 1.0, 3.73, 26), 9);
    }

    [Fact]
    public void HorsepowerFromTwoSamplesWithTrace()
    {
        // (mph to ft/s)^2 * slugs / (engine rpm per mph)^2 * rpm per second * mean rpm / 550
        double expected = Math.Pow(5280.0 / 3600, 2) * (3000 / 32.17) / Math.Pow(336 * 3.73 / 26, 2)
            * (500 / 0.5) * (3250 / 550.0);

        string trace = "", staticsTrace = "";
        Assert.Equal(expected, Calculate.Horsepower(3000, 3500, 3000, 1.5, 1.0, 26, 1.0, 3.73, ref trace), 9);
        Assert.Equal(expected, Statics.Horsepower(3000, 3500, 3000, 1.5, 1.0, 26, 1.0, 3.73, ref staticsTrace), 9);
        Assert.Equal(expected, Statics.Horsepower(3000, 3500, 3000, 1.5, 1.0, 26, 1.0, 3.73), 9);
        Assert.Contains("d = 1000" + Environment.NewLine, trace);
        Assert.Equal(trace, staticsTrace);

        // The overload without a trace keeps its trace for DebugCalculateHP.
        Assert.Equal(expected, Calculate.Horsepower(3000, 3500, 3000, 1.5, 1.0, 26, 1.0, 3.73), 9);
        Assert.Equal(trace, Calculate.DebugCalculateHP);
    }

    [Fact]
    public void CorrectedHorsepowerWithDrag()
    {
        // 77 F and 29.235 inHg are the SAE standard (25 C, 990 hPa), so the factor is about 1.
        string trace = "", slowTrace = "";
        double hp = Calculate.Horsepower2(3000, 3500, 3000, 1.5, 1.0, 26, 1.0, 3.73, 77, 29.235, 0.3, 20, ref trace);

        Assert.Equal(563.558778939097, hp, 9);
        Assert.Equal(1.0, Term(trace, "SAE Correction Factor"), 3);
        Assert.Equal(26 / 24.0, Term(trace, "R"), 9);
        Assert.Contains(Environment.NewLine + "trq = ", trace);

        // The same rpm rise over one second instead of half a second halves the acceleration.
        Calculate.Horsepower2(3000, 3500, 3000, 2.0, 1.0, 26, 1.0, 3.73, 77, 29.235, 0.3, 20, ref slowTrace);
        Assert.Equal(Term(trace, "a") / 2, Term(slowTrace, "a"), 9);
    }

    static double Term(string trace, string name)
    {
        return double.Parse(trace.Split(new[] { Environment.NewLine }, StringSplitOptions.None)
            .First(line => line.StartsWith(name + " = ")).Substring(name.Length + 3));
    }

    [Fact]
    public void DragHorsepower()
    {
        // Cd 0.3, 20 sq ft at 60 mph: 0.3 * 20 * 216000 / 150000.
        Assert.Equal(8.64, Calculate.DragHorsepower(60, 0.3, 20), 9);
        Assert.Equal(8.64, Statics.DragHorsepower(60, 0.3, 20), 9);
    }

    [Fact]
    public void RoundingToAMultiple()
    {
        foreach (var roundUp in new Func<double, double, double>[] { Calculate.RoundUp, Statics.RoundUp })
        {
            Assert.Equal(20, roundUp(17, 5));
            Assert.Equal(20, roundUp(20, 10));
            Assert.Equal(0, roundUp(17, 0));
        }
        foreach (var roundDown in new Func<double, double, double>[] { Calculate.RoundDown, Statics.RoundDown })
        {
            Assert.Equal(15, roundDown(17, 5));
            Assert.Equal(-20, roundDown(-23, 10));
            Assert.Equal(0, roundDown(17, 0));
        }
    }
}
