using Xunit;
using static Constants;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void CardPointsFollowTheNumber()
    {
        Assert.Equal(CardPoint.Point7, GetPoint(55));
        foreach (var n in new[] { 11, 22, 33, 44, 66, 77, 88, 99 }) Assert.Equal(CardPoint.Point5, GetPoint(n));
        foreach (var n in new[] { 10, 50, 100 }) Assert.Equal(CardPoint.Point3, GetPoint(n));
        foreach (var n in new[] { 5, 45, 95 }) Assert.Equal(CardPoint.Point2, GetPoint(n));
        foreach (var n in new[] { 1, 12, 104 }) Assert.Equal(CardPoint.Point1, GetPoint(n));
    }
}
