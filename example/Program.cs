/*
 * Sorts cluster commands and tallies them as dictionary keys, compares two sessions built from the
 * same scenario names, and prints the gauge metric's number.
 */
using System;
using System.Collections.Generic;
using NBomber.Contracts;
using NBomber.Contracts.Cluster;
using NBomber.Contracts.Stats;

var commands = new List<ClusterCommand>
{
    ClusterCommand.GetClusterInfo,
    ClusterCommand.NewStopTest("done"),
    ClusterCommand.NewStopScenario("s1", "too slow"),
    ClusterCommand.NewStopTest("done"),
};
// Sorting orders by case (StopScenario, then StopTest, then GetClusterInfo), so the two
// StopTest("done") entries end up next to each other.
commands.Sort();

var counts = new Dictionary<ClusterCommand, int>();
foreach (var command in commands)
    counts[command] = counts.GetValueOrDefault(command) + 1;
foreach (var (command, count) in counts)
    Console.WriteLine($"{command} x{count}");

var session = new SessionStartInfo(new[] { new ScenarioStartInfo("browse"), new ScenarioStartInfo("checkout") });
var same = new SessionStartInfo(new[] { new ScenarioStartInfo("browse"), new ScenarioStartInfo("checkout") });
Console.WriteLine(session);
Console.WriteLine($"equal to a copy: {session.Equals(same)}, compared: {session.CompareTo(same)}");

Console.WriteLine($"{MetricType.Gauge} = {(int)MetricType.Gauge}");
