/*
 * Enumerates the host's main menu groups. MoveNext creates one native slot, current, on its first
 * call and passes it to the native has_next call on each step. Current returns a CMainMenuGroup
 * with its own copy, while GetCurrent exposes the slot itself.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CMainMenuGroupEnumeratorBase : NativeMainMenuGroupEnumerator
	{
		private unsafe void Free()
		{
			if (current != null)
			{
				SafeUnsafeNativeMethods.delete_obj(current, 1u);
				current = null;
			}
		}

		private void Free2()
		{
			((IDisposable)this).Dispose();
		}

		/// <summary>
		/// The returned pointer stays owned by the enumerator and is deleted when the enumerator is
		/// disposed, so callers must not delete it or use it afterwards.
		/// </summary>
		unsafe public NativeMainMenuGroup* GetCurrent()
		{
			return current;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool MoveNext()
		{
			if (current == null)
			{
				NativeMainMenuGroup* mem = (NativeMainMenuGroup*) SafeUnsafeNativeMethods.new_opr(4u);
				current = mem == null ? null : SafeUnsafeNativeMethods.construct(mem);
			}
			return SafeUnsafeNativeMethods.mainmenu_group_enumerator_has_next(enumerator, current);
		}
		
		public override unsafe CMainMenuGroup Current
		{
			get
			{
				if (current == null)
					throw new InvalidOperationException("First call MoveNext before accessing the current element.");

				return new CMainMenuGroup(current);
			}
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing) {
				try {
					Free();
					return;
				} finally {
					base.Dispose(true);
				}
			}
			try {
				Free2();
			} finally {
				base.Dispose(false);
			}
		}
	}

	public class CMainMenuGroupEnumerator : CMainMenuGroupEnumeratorBase
	{
		public CMainMenuGroupEnumerator()
		{
		}
	}
}
