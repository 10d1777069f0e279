/*
 * Declares the native C++ standard-library objects that the mixed assembly passes around as empty
 * value types of fixed size: strings, exception types, iterator bases and tags, a ushort vector,
 * and two lists with their allocators, node bases and iterators. Managed code never reads inside
 * these types. It only reserves blocks of the stated size and hands them to native helpers, so
 * each Size is the whole contract. A block smaller than the native object would let those helpers
 * read or write past its end.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std;

/// <summary>
/// The native STL types of the mixed assembly: opaque blocks whose sizes cover the offsets the
/// native helpers in NativeMethods read (32-bit layout).
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 28)]
public struct NarrowString {}
/// <summary>
/// WideString reserves the same block as NarrowString; its nested _Has_debug_it adds nothing to
/// that block, because a nested type is not a field.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 28)]
public struct WideString
{
	/// <summary>
	/// One byte is the smallest size C++ gives any object, so each marker, tag and allocator
	/// declared with Size 1 reserves only that.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
	public struct _Has_debug_it {}
}
/// <summary>
/// No managed inheritance links exception, logic_error and runtime_error; each is its own opaque
/// block, so one cannot stand where another is typed without an explicit pointer cast.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct exception {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct logic_error {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
public struct runtime_error {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 8)]
public struct _Iterator_base {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct _Container_base_secure {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct _Lockit {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct random_access_iterator_tag {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct bidirectional_iterator_tag {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct _Scalar_ptr_iterator_tag {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct _Range_checked_iterator_tag {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct _Unchanged_checked_iterator_base_type_tag {}
/// <summary>
/// The vector, its bases, its allocator and its three iterators are declared independently, so
/// changing one Size changes none of the others.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct UShortVector {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct UShortVectorBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct UShortVectorContainerBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct UShortAllocator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct UShortVectorIterator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct UShortVectorConstIterator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct UShortVectorIteratorBase {}
/// <summary>
/// StringList and PerformanceList have the same shape and sizes type for type; a layout change made
/// to one is not carried over to its counterpart.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct StringList
{
	/// <summary>
	/// The four nested iterators are distinct types of equal size, so an Iterator and a
	/// ConstIterator cannot be mixed without a cast even though their blocks match.
	/// </summary>
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct Iterator {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct ConstIterator {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct Iterator2 {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct ConstIterator2 {}
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct StringListNodeBase
{
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct _Node {}
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct StringListBaseA {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct StringListBaseB {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct StringListContainerBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct StringListAllocator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct StringListNodeAllocator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct StringListNodePtrAllocator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct StringListIteratorBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct StringListIteratorCore {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct PerformanceList
{
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct Iterator {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct ConstIterator {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct Iterator2 {}
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct ConstIterator2 {}
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct PerformanceListNodeBase
{
	[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct _Node {}
}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct PerformanceListBaseA {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 24)]
public struct PerformanceListBaseB {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 4)]
public struct PerformanceListContainerBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct PerformanceListAllocator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct PerformanceListNodeAllocator {}
/// <summary>
/// Like the other allocators, the three allocator blocks of each list take only the one-byte C++
/// minimum.
/// </summary>
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 1)]
public struct PerformanceListNodePtrAllocator {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct PerformanceListIteratorBase {}
[NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 12)]
public struct PerformanceListIteratorCore {}
