/*
 * Creates a popup group in the host's main menu from a GUID, a parent GUID, a priority and a
 * display name. The native factory is kept in wrapper, and two separate 4-byte copies are made
 * from it. ptr views the factory as a plain group and is freed by the base class; castPtr views it
 * as a popup.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CMainMenuGroupPopup : CMainMenuGroup
	{
		unsafe mainmenu_group_popup_factory* wrapper;
		unsafe NativeMainMenuGroupPopup* castPtr;

		// Registers a main-menu group with the host, until Dispose; the factory is a slot on that group.
		public unsafe CMainMenuGroupPopup(Guid guid, Guid parent, uint priority, string name)
		{
			sbyte* namePtr = CManagedWrapper.ToCString(name);
			wrapper = SafeUnsafeNativeMethods.new_mainmenu_group_popup_factory(guid, parent, priority, namePtr);
			CManagedWrapper.FreeCString(namePtr);
			ptr = SafeUnsafeNativeMethods.mycopy((NativeMainMenuGroup*)SafeUnsafeNativeMethods.new_opr(4u), (NativeMainMenuGroup*)wrapper);
			castPtr = SafeUnsafeNativeMethods.mycopy((NativeMainMenuGroupPopup*)SafeUnsafeNativeMethods.new_opr(4u), (NativeMainMenuGroupPopup*)wrapper);
		}

		private unsafe void Free()
		{
			mainmenu_group_popup_factory* wrapperLocal = wrapper;
			if (wrapperLocal != null)
			{
				SafeUnsafeNativeMethods.delete_obj(wrapperLocal, 1u);
				wrapper = null;
			}

			if (castPtr != null)
			{
				SafeUnsafeNativeMethods.delete_obj(castPtr, 1u);
				castPtr = null;
			}
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// The pointers this class owns are deleted first; the finally then lets the base
			// delete ptr even though the try returns.
			if (disposing) {
				try {
					Free();
					return;
				} finally {
					base.Dispose(true);
				}
			}
			base.Dispose(false);
		}
	}
}
