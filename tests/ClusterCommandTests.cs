/*
 * Checks the ClusterCommand contract: case flags and tags, field access through the case subtypes,
 * structural equality and hashing fit for set lookups, ordering by case then fields, the printed
 * form, and the handling of null or other-typed arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NBomber.Contracts.Cluster;
using Xunit;

public class ClusterCommandTests
{
    [Fact]
    public void EachCaseTellsWhichItIsAndHandsBackItsFields()
    {
        var stopScenario = ClusterCommand.NewStopScenario("s1", "too slow");
        var stopTest = ClusterCommand.NewStopTest("done");
        var info = ClusterCommand.GetClusterInfo;

        // Tags follow case order (StopScenario 0, StopTest 1, GetClusterInfo 2), and the sort test
        // below orders cases by these same numbers.
        Assert.Equal((true, false, false, 0), (stopScenario.IsStopScenario, stopScenario.IsStopTest, stopScenario.IsGetClusterInfo, stopScenario.Tag));
        Assert.Equal((false, true, false, 1), (stopTest.IsStopScenario, stopTest.IsStopTest, stopTest.IsGetClusterInfo, stopTest.Tag));
        Assert.Equal((false, false, true, 2), (info.IsStopScenario, info.IsStopTest, info.IsGetClusterInfo, info.Tag));
        // The case without fields is one shared instance, so reference equality holds as well.
        Assert.Same(info, ClusterCommand.GetClusterInfo);

        // The fields can be read only after narrowing to the case subtype.
        var s = Assert.IsType<ClusterCommand.StopScenario>(stopScenario);
        Assert.Equal(("s1", "too slow"), (s.scenarioName, s.reason));
        Assert.Equal("done", Assert.IsType<ClusterCommand.StopTest>(stopTest).reason);
    }

    [Fact]
    public void EqualCommandsAreEqualAndHashAlikeSoTheyServeAsKeys()
    {
        var a = ClusterCommand.NewStopScenario("s1", "r");
        var b = ClusterCommand.NewStopScenario("s1", "r");
        var comparer = System.Collections.StructuralComparisons.StructuralEqualityComparer;

        Assert.True(a.Equals(b));
        Assert.True(a.Equals((object)b));
        Assert.True(a.Equals(b, comparer));
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
        Assert.Equal(a.GetHashCode(comparer), b.GetHashCode(comparer));

        // Set lookups depend on Equals and GetHashCode agreeing for structurally equal commands.
        var keys = new HashSet<ClusterCommand> { a, ClusterCommand.NewStopTest("r"), ClusterCommand.GetClusterInfo };
        Assert.Contains(b, keys);
        Assert.Contains(ClusterCommand.NewStopTest("r"), keys);
        Assert.DoesNotContain(ClusterCommand.NewStopTest("other"), keys);
        // Fields compare by position, so swapping the name and the reason gives a different
        // command and, here, a different hash.
        Assert.DoesNotContain(ClusterCommand.NewStopScenario("r", "s1"), keys);
        Assert.NotEqual(a.GetHashCode(), ClusterCommand.NewStopScenario("r", "s1").GetHashCode());
    }

    [Fact]
    public void CommandsSortByCaseThenOrdinallyByNameThenReason()
    {
        var sorted = new[]
        {
            ClusterCommand.GetClusterInfo,
            ClusterCommand.NewStopTest("b"),
            ClusterCommand.NewStopScenario("a", "x"),
            ClusterCommand.NewStopTest("a"),
            ClusterCommand.NewStopScenario("B", "y"),
            ClusterCommand.NewStopScenario("a", "w"),
        }.OrderBy(c => c).ToArray();

        // Case order comes first. Inside StopScenario the name compares ordinally, so "B" (66)
        // precedes "a" (97), and then the reason "w" breaks the tie with "x".
        Assert.Equal(new[]
        {
            ClusterCommand.NewStopScenario("B", "y"),
            ClusterCommand.NewStopScenario("a", "w"),
            ClusterCommand.NewStopScenario("a", "x"),
            ClusterCommand.NewStopTest("a"),
            ClusterCommand.NewStopTest("b"),
            ClusterCommand.GetClusterInfo,
        }, sorted);
        // The structural CompareTo accepts a null comparer.
        Assert.True(ClusterCommand.GetClusterInfo.CompareTo(ClusterCommand.NewStopScenario("a", "b"), null) > 0);
    }

    [Fact]
    public void ACommandPrintsAsItsCaseAndFields()
    {
        // A case with several fields prints them as a tuple, a single-field case prints the bare
        // value, and GetClusterInfo prints only its name.
        Assert.Equal("StopScenario (\"s1\", \"too slow\")", ClusterCommand.NewStopScenario("s1", "too slow").ToString());
        Assert.Equal("StopTest \"done\"", ClusterCommand.NewStopTest("done").ToString());
        Assert.Equal("GetClusterInfo", ClusterCommand.GetClusterInfo.ToString());
    }

    [Fact]
    public void NullSortsFirstAndIsNeverEqual()
    {
        var command = ClusterCommand.NewStopTest("done");
        // A command compares greater than null through both overloads.
        Assert.True(command.CompareTo((ClusterCommand)null) > 0);
        Assert.True(command.CompareTo((object)null) > 0);
        Assert.False(command.Equals((ClusterCommand)null));
        Assert.False(command.Equals((object)null));
    }

    [Fact]
    public void AnotherTypeThrowsOnCompareAndIsNeverEqual()
    {
        var command = ClusterCommand.NewStopTest("done");
        // The object overloads cast their argument, so a string throws instead of comparing, while
        // Equals just returns false.
        Assert.Throws<InvalidCastException>(() => command.CompareTo("done"));
        Assert.Throws<InvalidCastException>(() => command.CompareTo("done", null));
        Assert.False(command.Equals("done"));
        Assert.False(command.Equals("done", null));
    }
}
