/*
 * Owns a native main menu group pointer. The public constructor copies an existing group into a
 * 4-byte allocation owned by this object. The protected constructor leaves ptr null so that a
 * subclass can set it, as CMainMenuGroupPopup does. Dispose deletes ptr once and nulls it.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CMainMenuGroup : IFoobarService, IDisposable
	{
		unsafe protected NativeMainMenuGroup* ptr;

		public unsafe CMainMenuGroup(NativeMainMenuGroup* existingPtr)
		{
			NativeMainMenuGroup* p = (NativeMainMenuGroup*) SafeUnsafeNativeMethods.new_opr(4u);
			p = p == null ? null : SafeUnsafeNativeMethods.mycopy(p, existingPtr);
			ptr = p;
		}

		unsafe protected CMainMenuGroup()
		{
			ptr = null;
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
				// The finalizer path reaches the same deletion through the public Dispose.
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

		~CMainMenuGroup()
		{
			Dispose(false);
		}
	}
}
