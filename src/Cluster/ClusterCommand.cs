/*
 * Defines the commands a cluster member can send: stop one named scenario with a reason, stop the
 * whole test with a reason, or request cluster info. It is laid out as an FSharp.Core union type,
 * so a caller builds a command through the static New methods or the shared GetClusterInfo value
 * and picks the case with the Is properties, Tag, or a type check. Comparison, equality and
 * hashing all key on Tag first, then compare the case's strings ordinally. A StopScenario sorts
 * before a StopTest, which sorts before GetClusterInfo, and two GetClusterInfo values are always
 * equal.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;

namespace NBomber.Contracts.Cluster
{
    /// <summary>
    /// Abstract base of the three command cases; ordering and equality are structural over the case
    /// and its string fields rather than reference based.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class ClusterCommand : IEquatable<ClusterCommand>, IStructuralEquatable, IComparable<ClusterCommand>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The constructor is internal, so no code outside this assembly can add a new case and
        /// push Tag, CompareTo, Equals or GetHashCode into their fallback branches.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(
            DynamicallyAccessedMemberTypes.NonPublicFields |
            DynamicallyAccessedMemberTypes.NonPublicProperties |
            DynamicallyAccessedMemberTypes.PublicFields |
            DynamicallyAccessedMemberTypes.PublicProperties |
            DynamicallyAccessedMemberTypes.PublicNestedTypes |
            DynamicallyAccessedMemberTypes.NonPublicNestedTypes, typeof(ClusterCommand))]
        internal ClusterCommand()
        {
        }

        /// <summary>
        /// Creates a StopScenario with the given scenario name and reason, stored as they are;
        /// neither string is checked, so either may be null.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0), DebuggerNonUserCode]
        public static ClusterCommand NewStopScenario(string _scenarioName, string _reason) =>
            new StopScenario(_scenarioName, _reason);

        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsStopScenario => this is StopScenario;

        /// <summary>
        /// Creates a StopTest carrying only a reason; the string is stored unchecked and may be
        /// null.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1), DebuggerNonUserCode]
        public static ClusterCommand NewStopTest(string _reason) =>
            new StopTest(_reason);

        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsStopTest => this is StopTest;

        /// <summary>
        /// Returns one shared instance on every read rather than a new object, which is possible
        /// because this case carries no data.
        /// </summary>
        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static ClusterCommand GetClusterInfo
        {
            [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
            get => _unique_GetClusterInfo;
        }

        /// <summary>
        /// Tests the runtime type, so it stays true for any _GetClusterInfo object, not only the
        /// shared instance.
        /// </summary>
        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsGetClusterInfo => this is _GetClusterInfo;

        /// <summary>
        /// The tag values 0, 1 and 2 follow the case order. CompareTo, Equals and GetHashCode
        /// rely on the same numbering.
        /// </summary>
        [DebuggerNonUserCode, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag => (this is _GetClusterInfo) ? 2 : ((this is StopTest) ? 1 : 0);

        /// <summary>
        /// Case 0, which names the scenario to stop and why; both fields are readonly and set once
        /// by the constructor.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(StopScenarioDebugView))]
        public class StopScenario : ClusterCommand
        {
            [DebuggerNonUserCode]
            [DynamicDependency(
                DynamicallyAccessedMemberTypes.NonPublicFields |
                DynamicallyAccessedMemberTypes.NonPublicProperties |
                DynamicallyAccessedMemberTypes.PublicFields |
                DynamicallyAccessedMemberTypes.PublicProperties, typeof(ClusterCommand))]
            internal StopScenario(string _scenarioName, string _reason) : base()
            {
                this._scenarioName = _scenarioName;
                this._reason = _reason;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _scenarioName;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _reason;

            /// <summary>
            /// Lower-case public accessors for the case fields; the debugger view reads the same
            /// backing fields directly.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
            public string scenarioName => this._scenarioName;

            [CompilationMapping(SourceConstructFlags.Field, 0, 1), DebuggerNonUserCode]
            public string reason => this._reason;
        }

        /// <summary>
        /// Case 1, which stops the whole test and carries only a reason string.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(StopTestDebugView))]
        public class StopTest : ClusterCommand
        {
            [DebuggerNonUserCode]
            [DynamicDependency(
                DynamicallyAccessedMemberTypes.NonPublicFields |
                DynamicallyAccessedMemberTypes.NonPublicProperties |
                DynamicallyAccessedMemberTypes.PublicFields |
                DynamicallyAccessedMemberTypes.PublicProperties, typeof(ClusterCommand))]
            internal StopTest(string _reason) : base()
            {
                this._reason = _reason;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _reason;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
            public string reason => this._reason;
        }

        /// <summary>
        /// The single instance handed out by GetClusterInfo, created when the type is first
        /// initialized.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ClusterCommand _unique_GetClusterInfo = new _GetClusterInfo();

        /// <summary>
        /// Case 2 is internal, so outside code can only recognise it through IsGetClusterInfo or
        /// Tag and can only obtain the shared instance.
        /// </summary>
        [Serializable]
        [SpecialName]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        [DebuggerTypeProxy(typeof(ClusterInfoDebugView))]
        internal class _GetClusterInfo : ClusterCommand
        {
            [DebuggerNonUserCode]
            [DynamicDependency(
                DynamicallyAccessedMemberTypes.NonPublicFields |
                DynamicallyAccessedMemberTypes.NonPublicProperties |
                DynamicallyAccessedMemberTypes.PublicFields |
                DynamicallyAccessedMemberTypes.PublicProperties, typeof(ClusterCommand))]
            internal _GetClusterInfo() : base()
            {
            }
        }

        // debug proxy
        [SpecialName]
        internal class StopScenarioDebugView
        {
            /// <summary>
            /// Wraps a StopScenario so the debugger shows its scenarioName and reason as plain
            /// properties while the backing fields stay hidden.
            /// </summary>
            [DebuggerNonUserCode]
            [DynamicDependency(
                DynamicallyAccessedMemberTypes.NonPublicFields |
                DynamicallyAccessedMemberTypes.NonPublicProperties |
                DynamicallyAccessedMemberTypes.PublicFields |
                DynamicallyAccessedMemberTypes.PublicProperties, typeof(ClusterCommand))]
            public StopScenarioDebugView(StopScenario obj)
            {
                this._obj = obj;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal StopScenario _obj;

            [CompilationMapping(SourceConstructFlags.Field, 0, 0), DebuggerNonUserCode]
            public string scenarioName => this._obj._scenarioName;

            [CompilationMapping(SourceConstructFlags.Field, 0, 1), DebuggerNonUserCode]
            public string reason => this._obj._reason;
        }

        // debug proxy
        [SpecialName]
        internal class StopTestDebugView
        {
            /// <summary>
            /// Debugger view for StopTest that surfaces only the reason field.
            /// </summary>
            [DebuggerNonUserCode]
            [DynamicDependency(
                DynamicallyAccessedMemberTypes.NonPublicFields |
                DynamicallyAccessedMemberTypes.NonPublicProperties |
                DynamicallyAccessedMemberTypes.PublicFields |
                DynamicallyAccessedMemberTypes.PublicProperties, typeof(ClusterCommand))]
            public StopTestDebugView(StopTest obj)
            {
                this._obj = obj;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal StopTest _obj;

            [CompilationMapping(SourceConstructFlags.Field, 1, 0), DebuggerNonUserCode]
            public string reason => this._obj._reason;
        }

        // debug proxy
        [SpecialName]
        internal class ClusterInfoDebugView
        {
            /// <summary>
            /// Debugger view for the data-free case, so it has no properties to show beyond the
            /// wrapped object.
            /// </summary>
            [DebuggerNonUserCode]
            [DynamicDependency(
                DynamicallyAccessedMemberTypes.NonPublicFields |
                DynamicallyAccessedMemberTypes.NonPublicProperties |
                DynamicallyAccessedMemberTypes.PublicFields |
                DynamicallyAccessedMemberTypes.PublicProperties, typeof(ClusterCommand))]
            public ClusterInfoDebugView(_GetClusterInfo obj)
            {
                this._obj = obj;
            }

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal _GetClusterInfo _obj;
        }

        /// <summary>
        /// Builds the debugger display text with FSharp.Core structured printing; the format spec
        /// limits the depth of nested output.
        /// </summary>
        [DebuggerNonUserCode]
        [SpecialName]
        internal object __DebugDisplay() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ClusterCommand, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);

        /// <summary>
        /// Formats the command with the same FSharp.Core printer as the debugger display, so both
        /// show the case name and its field values.
        /// </summary>
        public override string ToString() => ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<ClusterCommand, string>, Unit, string, string, ClusterCommand>("%+A")).Invoke(this);

        /// <summary>
        /// Orders first by Tag and then by the case's strings, compared ordinally; a null argument
        /// sorts before any command.
        /// </summary>
        public int CompareTo(ClusterCommand obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int tag = Tag;
                    int objTag = obj.Tag;
                    // Different cases never compare their fields; the result is the difference of
                    // tags, so StopTest against StopScenario gives 1 - 0 = 1, and GetClusterInfo
                    // against StopScenario gives 2.
                    if (tag != objTag)
                    {
                        return tag - objTag;
                    }
                    // Equal tags mean both objects are the same case, so the casts below on obj
                    // cannot yield null.
                    if (!(this is StopScenario))
                    {
                        if (!(this is StopTest))
                        {
                            // Only GetClusterInfo gets here; it has no fields, so two such values
                            // always compare equal.
                            return 0;
                        }
                        StopTest stopTest = this as StopTest;
                        StopTest stopTest2 = obj as StopTest;
                        return string.CompareOrdinal(stopTest._reason, stopTest2._reason);
                    }
                    StopScenario stopScenario = this as StopScenario;
                    StopScenario stopScenario2 = obj as StopScenario;
                    // Scenario name is the primary key; for example "a" against "b" returns a
                    // negative value at once and the reason is never consulted.
                    int num3 = string.CompareOrdinal(stopScenario._scenarioName, stopScenario2._scenarioName);
                    if (num3 < 0)
                    {
                        return num3;
                    }
                    if (num3 > 0)
                    {
                        return num3;
                    }
                    // Names are equal under ordinal comparison, so the reason decides the order; a
                    // null string sorts before any non-null one.
                    return string.CompareOrdinal(stopScenario._reason, stopScenario2._reason);
                }
                // A non-null command sorts after a null argument.
                return 1;
            }
            if (obj != null)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// The argument is cast directly, so a non-ClusterCommand throws InvalidCastException,
        /// while null becomes a null command and yields 1.
        /// </summary>
        public int CompareTo(object obj) =>
            CompareTo((ClusterCommand)obj);

        /// <summary>
        /// Same ordering as the typed CompareTo; the comparer argument is not used, because the
        /// fields are strings compared ordinally here.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            ClusterCommand clusterCommand = (ClusterCommand)obj;
            if (this != null)
            {
                if (clusterCommand != null)
                {
                    int tag = Tag;
                    int objTag = clusterCommand.Tag;
                    if (tag != objTag)
                    {
                        return tag - objTag;
                    }
                    if (!(this is StopScenario))
                    {
                        if (!(this is StopTest))
                        {
                            return 0;
                        }
                        StopTest stopTest = this as StopTest;
                        StopTest stopTest2 = clusterCommand as StopTest;
                        return string.CompareOrdinal(stopTest._reason, stopTest2._reason);
                    }
                    StopScenario stopScenario = this as StopScenario;
                    StopScenario stopScenario2 = clusterCommand as StopScenario;
                    int num3 = string.CompareOrdinal(stopScenario._scenarioName, stopScenario2._scenarioName);
                    if (num3 < 0)
                    {
                        return num3;
                    }
                    if (num3 > 0)
                    {
                        return num3;
                    }
                    return string.CompareOrdinal(stopScenario._reason, stopScenario2._reason);
                }
                return 1;
            }
            if (clusterCommand != null)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Hashes only the fields that Equals compares, so equal commands always get equal hashes;
        /// the comparer argument is not used.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            if (this != null)
            {
                int num = 0;
                if (!(this is StopScenario))
                {
                    if (!(this is StopTest))
                    {
                        // The data-free case returns the constant 2, matching its Tag; every
                        // shared GetClusterInfo value therefore hashes the same.
                        if (this is _GetClusterInfo)
                        {
                            return 2;
                        }
                        return 1;
                    }
                    StopTest stopTest = this as StopTest;
                    // StopTest starts its seed at 1 and StopScenario starts at 0, so the cases mix
                    // their strings differently.
                    num = 1;
                    // Mixes the reason hash into the seed; with a null reason the seed 1 gives (1
                    // << 6) + (1 >> 2) = 64, so the result is -1640531527 + 64 = -1640531463.
                    num = -1640531527 + (((stopTest._reason != null) ? stopTest._reason.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
                    return num;
                }
                StopScenario stopScenario = this as StopScenario;
                num = 0;
                // Reason is mixed in first and the scenario name second, each step shifting the
                // running value, so swapping the two strings usually changes the hash.
                num = -1640531527 + (((stopScenario._reason != null) ? stopScenario._reason.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
                num = -1640531527 + (((stopScenario._scenarioName != null) ? stopScenario._scenarioName.GetHashCode() : 0) + ((num << 6) + (num >> 2)));
                return num;
            }
            return 0;
        }

        /// <summary>
        /// Routes the default hash through the comparer overload; since that overload ignores its
        /// comparer, the result depends only on the case and its strings.
        /// </summary>
        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Structural equality: the tags must match, and then the case's strings must match under
        /// ordinal string.Equals, where two nulls count as equal.
        /// </summary>
        public bool Equals(ClusterCommand obj, IEqualityComparer comp)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int tag = Tag;
                    int objTag = obj.Tag;
                    // Commands of different cases are never equal, even when their reason strings
                    // match.
                    if (tag == objTag)
                    {
                        if (!(this is StopScenario))
                        {
                            if (!(this is StopTest))
                            {
                                return true;
                            }
                            StopTest stopTest = this as StopTest;
                            StopTest stopTest2 = obj as StopTest;
                            return string.Equals(stopTest._reason, stopTest2._reason);
                        }
                        StopScenario stopScenario = this as StopScenario;
                        StopScenario stopScenario2 = obj as StopScenario;
                        // StopScenario needs both the scenario name and the reason to match; a
                        // differing name returns false without comparing reasons.
                        if (string.Equals(stopScenario._scenarioName, stopScenario2._scenarioName))
                        {
                            return string.Equals(stopScenario._reason, stopScenario2._reason);
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            // Reached only if the receiver itself is null; equal only when both sides are null.
            return obj == null;
        }

        /// <summary>
        /// Any argument that is not a ClusterCommand, including null, is unequal; the comparer is
        /// passed on but not used below.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) {
            ClusterCommand clusterCommand = obj as ClusterCommand;
            if (clusterCommand != null)
            {
                return Equals(clusterCommand, comp);
            }
            return false;
        }

        /// <summary>
        /// Same rules as the comparer overload, which keeps IEquatable equality in line with
        /// structural equality and GetHashCode.
        /// </summary>
        public bool Equals(ClusterCommand obj)
        {
            if (this != null)
            {
                if (obj != null)
                {
                    int tag = Tag;
                    int objTag = obj.Tag;
                    if (tag == objTag)
                    {
                        if (!(this is StopScenario))
                        {
                            if (!(this is StopTest))
                            {
                                return true;
                            }
                            StopTest stopTest = this as StopTest;
                            StopTest stopTest2 = obj as StopTest;
                            return string.Equals(stopTest._reason, stopTest2._reason);
                        }
                        StopScenario stopScenario = this as StopScenario;
                        StopScenario stopScenario2 = obj as StopScenario;
                        if (string.Equals(stopScenario._scenarioName, stopScenario2._scenarioName))
                        {
                            return string.Equals(stopScenario._reason, stopScenario2._reason);
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return obj == null;
        }

        /// <summary>
        /// Object equality falls back to false for null or foreign types and otherwise uses the
        /// typed Equals, so commands work as dictionary keys and set members.
        /// </summary>
        public sealed override bool Equals(object obj) {
            ClusterCommand clusterCommand = obj as ClusterCommand;
            if (clusterCommand != null)
            {
                return Equals(clusterCommand);
            }
            return false;
        }
    }
}
