/*
 * Enumerates the host's main menu command objects. MoveNext creates one native slot, current, on
 * its first call and passes it to the native has_next call on each step. Current wraps that slot
 * in a CMainMenuCommands that owns a separate copy, while current itself is deleted when the
 * enumerator is disposed.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CMainMenuCommandsEnumeratorBase : NativeMainMenuCommandsEnumerator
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

		[return: MarshalAs(UnmanagedType.U1)]
		public override unsafe bool MoveNext()
		{
			if (current == null)
			{
				NativeMainMenuCommands* mem = (NativeMainMenuCommands*) SafeUnsafeNativeMethods.new_opr(4u);
				current = mem == null ? null : SafeUnsafeNativeMethods.construct(mem);
			}
			return SafeUnsafeNativeMethods.mainmenu_commands_enumerator_has_next(enumerator, current);
		}
		
		public override unsafe CMainMenuCommands Current
		{
			get
			{
				if (current == null)
					throw new InvalidOperationException("First call MoveNext before accessing the current element.");

				return new CMainMenuCommands(current);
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

	public class CMainMenuCommandsEnumerator : CMainMenuCommandsEnumeratorBase
	{
	}
}
