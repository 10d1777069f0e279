/*
 * Native value struct whose CopyFrom copies one instance into another by passing both pointers to
 * NativeMethods.IterCopy.
 */
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Microsoft.VisualC;

namespace std;

[NativeCppClass]
[MiscellaneousBits(64)]
[DebugInfoInPDB]
internal struct NativeValueA
{
	[SpecialName]
	public static unsafe void CopyFrom(NativeValueA* target, NativeValueA* source)
	{
		NativeMethods.IterCopy(target, source);
	}
}
