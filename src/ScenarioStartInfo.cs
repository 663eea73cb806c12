/*
 * Holds one scenario name as an immutable value with ordinal, case-sensitive equality, hashing and
 * ordering. Each equality overload ends in Equals(ScenarioStartInfo), and each comparison overload
 * ends in CompareTo(ScenarioStartInfo). Changing the rule in those two methods therefore changes
 * it for every interface. The comparer arguments are not consulted. A non-null instance compares
 * greater than null.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Core;

namespace NBomber.Contracts
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ScenarioStartInfo : IEquatable<ScenarioStartInfo>, IStructuralEquatable, IComparable<ScenarioStartInfo>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal string scenarioName;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string ScenarioName
        {
            [DebuggerNonUserCode]
            get { return scenarioName; }
        }

        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(ScenarioStartInfo))]
        public ScenarioStartInfo(string scenarioName)
        {
            this.scenarioName = scenarioName;
        }

        public override string ToString()
        {
            // %+A prints the value with its field names, for example { ScenarioName = "a" }.
            var formatter = new PrintfFormat<FSharpFunc<ScenarioStartInfo, string>, Unit, string, string, ScenarioStartInfo>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<ScenarioStartInfo, string>>(formatter).Invoke(this);
        }

        public int CompareTo(ScenarioStartInfo obj)
        {
            if (obj == null)
                return 1;
            // CompareOrdinal orders by UTF-16 code units, so "B" (66) sorts before "a" (97), and a
            // null name sorts before any non-null name.
            return string.CompareOrdinal(scenarioName, obj.scenarioName);
        }

        public int CompareTo(object obj)
        {
            // A null object casts to a null reference and yields 1, while a non-null object of
            // another type throws InvalidCastException.
            return CompareTo((ScenarioStartInfo)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((ScenarioStartInfo)obj);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // A null name hashes to the constant alone, and equal names give equal hashes, which
            // keeps this in line with Equals.
            return -1640531527 + (scenarioName != null ? scenarioName.GetHashCode() : 0);
        }

        public override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(ScenarioStartInfo obj, IEqualityComparer comp)
        {
            return Equals(obj);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return Equals(obj as ScenarioStartInfo);
        }

        public bool Equals(ScenarioStartInfo obj)
        {
            if (obj == null)
                return false;
            // string.Equals is ordinal and case-sensitive, and two null names count as equal.
            return string.Equals(scenarioName, obj.scenarioName);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ScenarioStartInfo);
        }
    }
}
