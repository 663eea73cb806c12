/*
 * Checks the SessionStartInfo contract: it hands back the scenario array it was given and compares
 * and hashes by the ordered scenario names. It sorts by array length, then element by element, and
 * prints in record syntax. It treats null and other types the way ScenarioStartInfo does. The file
 * also pins the numbering of MetricType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NBomber.Contracts;
using NBomber.Contracts.Stats;
using Xunit;

public class SessionStartInfoTests
{
    /// <summary>
    /// Builds a session from plain names so each test can state a session as a list of strings.
    /// </summary>
    static SessionStartInfo Session(params string[] names) =>
        new SessionStartInfo(names.Select(n => new ScenarioStartInfo(n)).ToArray());

    [Fact]
    public void ASessionHandsBackItsScenarios()
    {
        var scenarios = new[] { new ScenarioStartInfo("browse"), new ScenarioStartInfo("checkout") };
        // Assert.Same requires the very array that was passed in, not a copy of it.
        Assert.Same(scenarios, new SessionStartInfo(scenarios).Scenarios);
    }

    [Fact]
    public void SessionsAreEqualByOrdinalContentAndHashAlike()
    {
        var a = Session("browse", "checkout");
        var b = Session("browse", "checkout");
        var comparer = System.Collections.StructuralComparisons.StructuralEqualityComparer;

        Assert.True(a.Equals(b));
        Assert.True(a.Equals((object)b));
        Assert.True(a.Equals(b, comparer));
        Assert.Equal(a.GetHashCode(), b.GetHashCode());
        Assert.Equal(a.GetHashCode(comparer), b.GetHashCode(comparer));
        Assert.Contains(b, new HashSet<SessionStartInfo> { a });

        // Names compare case-sensitively and in order, so neither a differently cased list nor a
        // reordered list matches.
        Assert.False(a.Equals(Session("browse", "Checkout")));
        Assert.False(a.Equals(Session("checkout", "browse")));
        // Null scenario names still compare equal, so sessions built from them are equal too.
        Assert.Equal(Session(new string[] { null }), Session(new string[] { null }));
    }

    [Fact]
    public void SessionsOrderByLengthThenElementByElementOrdinally()
    {
        var sorted = new[] { Session("browse", "checkout"), Session("zeta"), Session("browse", "Checkout") }
            .OrderBy(s => s).ToArray();

        // Length decides first, so the one-scenario session leads. The two-scenario sessions then
        // differ at "Checkout" versus "checkout", where 'C' (67) sorts before 'c' (99).
        Assert.Equal(new[] { Session("zeta"), Session("browse", "Checkout"), Session("browse", "checkout") }, sorted);
        Assert.True(Session("a").CompareTo(Session("b"), System.Collections.StructuralComparisons.StructuralComparer) < 0);
    }

    [Fact]
    public void ASessionPrintsAsARecordWithItsScenarios()
    {
        // The scenarios print as an array literal of ScenarioStartInfo records.
        Assert.Equal("{ Scenarios = [|{ ScenarioName = \"a\" }; { ScenarioName = \"b\" }|] }", Session("a", "b").ToString());
    }

    [Fact]
    public void MetricTypeNamesTheGaugeAsOne()
    {
        Assert.Equal(1, (int)MetricType.Gauge);
        // Zero has no name in MetricType, so default(MetricType) is not a defined member.
        Assert.False(Enum.IsDefined(default(MetricType)));
    }

    [Fact]
    public void NullSortsFirstAndIsNeverEqual()
    {
        var session = Session("a");
        Assert.True(session.CompareTo((SessionStartInfo)null) > 0);
        Assert.True(session.CompareTo((object)null) > 0);
        Assert.True(new ScenarioStartInfo("a").CompareTo((object)null) > 0);
        Assert.False(session.Equals((SessionStartInfo)null));
        Assert.False(session.Equals((object)null));
    }

    [Fact]
    public void AnotherTypeThrowsOnCompareAndIsNeverEqual()
    {
        var session = Session("a");
        Assert.Throws<InvalidCastException>(() => session.CompareTo("a"));
        Assert.Throws<InvalidCastException>(() => session.CompareTo("a", null));
        Assert.Throws<InvalidCastException>(() => new ScenarioStartInfo("a").CompareTo("a"));
        Assert.False(session.Equals("a"));
        Assert.False(new ScenarioStartInfo("a").Equals("a"));
    }
}
