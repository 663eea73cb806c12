/*
 * Wraps an array of scenario start infos and gives it structural equality, ordering, hashing and
 * printing through FSharp.Core generic primitives. Two instances whose arrays hold equal elements
 * are equal and hash alike, even when the arrays are different objects. Every comparison and
 * equality overload passes the single array field to the matching FSharp.Core helper.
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
    public sealed class SessionStartInfo : IEquatable<SessionStartInfo>, IStructuralEquatable, IComparable<SessionStartInfo>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ScenarioStartInfo[] scenarioStartInfos;

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public ScenarioStartInfo[] Scenarios
        {
            [DebuggerNonUserCode]
            get { return scenarioStartInfos; }
        }

        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(SessionStartInfo))]
        public SessionStartInfo(ScenarioStartInfo[] scenarios)
        {
            // The caller's array reference is kept as is, and null is accepted, so later edits to
            // its elements change Scenarios, equality and hashing.
            this.scenarioStartInfos = scenarios;
        }

        public override string ToString()
        {
            // The "%+A" format prints the record structurally, including its field name.
            var formatter = new PrintfFormat<FSharpFunc<SessionStartInfo, string>, Unit, string, string, SessionStartInfo>("%+A");
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<SessionStartInfo, string>>(formatter).Invoke(this);
        }

        public int CompareTo(SessionStartInfo obj)
        {
            // Any instance sorts after null.
            if (obj == null)
                return 1;
            // FSharp.Core generic comparison orders the arrays by their contents rather than by
            // reference.
            return LanguagePrimitives.GenericComparisonWithComparer(LanguagePrimitives.GenericComparer, scenarioStartInfos, obj.scenarioStartInfos);
        }

        public int CompareTo(object obj)
        {
            // A non-null object of another type throws InvalidCastException here, while null casts
            // cleanly and yields 1.
            return CompareTo((SessionStartInfo)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            var other = (SessionStartInfo)obj;
            if (other == null)
                return 1;
            // The supplied comparer is passed down, so it decides how array elements are ordered.
            return LanguagePrimitives.GenericComparisonWithComparer(comp, scenarioStartInfos, other.scenarioStartInfos);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash = 0;
            // Because hash starts at 0, the shift terms add nothing; an array hash of 10 gives
            // -1640531527 + 10 = -1640531517.
            hash = -1640531527 + (LanguagePrimitives.GenericHashWithComparer(comp, scenarioStartInfos) + ((hash << 6) + (hash >> 2)));
            return hash;
        }

        public override int GetHashCode()
        {
            // Hashing uses the same structural rules as Equals, so equal instances get equal hash
            // codes.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(SessionStartInfo obj, IEqualityComparer comp)
        {
            if (obj == null)
                return false;
            return LanguagePrimitives.GenericEqualityWithComparer(comp, scenarioStartInfos, obj.scenarioStartInfos);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            var other = obj as SessionStartInfo;
            if (other != null)
                return Equals(other, comp);
            return false;
        }

        public bool Equals(SessionStartInfo obj)
        {
            if (obj == null)
                return false;
            return LanguagePrimitives.GenericEqualityER(scenarioStartInfos, obj.scenarioStartInfos);
        }

        public override bool Equals(object obj)
        {
            // Unlike CompareTo(object), a null or foreign object gives false instead of throwing.
            var other = obj as SessionStartInfo;
            if (other != null)
                return Equals(other);
            return false;
        }
    }
}
