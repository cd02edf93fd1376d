/*
 * Owns a native copy of a context menu item for the host; the copy is made at construction and
 * deleted once, by Dispose or by the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public enum Context
	{
		NowPlaying = 0,
		Playlist = 1
	}
	public class CContextMenuItem : IFoobarService, IDisposable
	{
		unsafe NativeContextMenuItem* ptr;

		public unsafe CContextMenuItem(NativeContextMenuItem* existingPtr)
		{
			// Allocates a 4-byte slot and copy-constructs the passed item into it, so the caller
			// keeps ownership of existingPtr; if the allocation yields null, ptr stays null.
			NativeContextMenuItem* p = (NativeContextMenuItem*) SafeUnsafeNativeMethods.new_opr(4u);
			p = p == null ? null : SafeUnsafeNativeMethods.mycopy(p, existingPtr);
			ptr = p;
		}

		private unsafe void Free()
		{
			if (ptr != null)
			{
				SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
				ptr = null;
			}
		}

		#region IDisposable Members

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				if (ptr != null)
				{
					SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
					ptr = null;
				}
			}
			else
			{
				Free();
			}
		}

		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		~CContextMenuItem()
		{
			Dispose(false);
		}
	}
}
