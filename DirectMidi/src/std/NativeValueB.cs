/*
 * Two native value structs whose CopyFrom methods forward the target and source pointers to
 * NativeMethods: NativeValueB calls IterMove and NativeValueC calls IterAssign.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.VisualC;

namespace std;

[MiscellaneousBits(64)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeValueB
{
	[SpecialName]
	public static unsafe void CopyFrom(NativeValueB* target, NativeValueB* source)
	{
		NativeMethods.IterMove(target, source);
	}
}

[MiscellaneousBits(64)]
[DebugInfoInPDB]
[NativeCppClass]
internal struct NativeValueC
{
	[SpecialName]
	public static unsafe void CopyFrom(NativeValueC* target, NativeValueC* source)
	{
		NativeMethods.IterAssign(target, source);
	}
}
