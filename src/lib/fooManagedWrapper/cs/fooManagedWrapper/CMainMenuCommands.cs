/*
 * Owns a native copy of a main menu commands object, made at construction and deleted once; the
 * pointer is nulled after deletion, so a second Dispose does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CMainMenuCommands : IDisposable
	{
		unsafe NativeMainMenuCommands* ptr;

		public unsafe CMainMenuCommands(NativeMainMenuCommands* _ptr)
		{
			// If the 4-byte allocation returns null, no copy is made and ptr stays null.
			NativeMainMenuCommands* p = (NativeMainMenuCommands*) SafeUnsafeNativeMethods.new_opr(4u);
			p = p == null ? null : SafeUnsafeNativeMethods.mycopy(p, _ptr);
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

		private void Free2()
		{
			this.Dispose();
		}


#region IDisposable Members

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				if (ptr != null) {
					SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
					ptr = null;
				}
			} else {
				// On the finalizer path, Free2 calls the public Dispose, which deletes through the
				// disposing branch and suppresses finalization.
				Free2();
			}
		}

		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

#endregion

		~CMainMenuCommands()
		{
			Dispose(false);
		}
	}
}
