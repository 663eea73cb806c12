/*
 * Defines the serializable metric kinds, with Gauge as the only one.
 */
namespace NBomber.Contracts.Stats
{
    using System;

    [Serializable]
    [Microsoft.FSharp.Core.CompilationMapping(Microsoft.FSharp.Core.SourceConstructFlags.ObjectType)]
    public enum MetricType
    {
        /// <summary>
        /// Gauge is 1, so a default zero value names no kind.
        /// </summary>
        Gauge = 1,
    }
}
