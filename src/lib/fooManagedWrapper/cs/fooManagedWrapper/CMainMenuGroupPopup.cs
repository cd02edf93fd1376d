using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CMainMenuGroupPopup : CMainMenuGroup
	{
		unsafe mainmenu_group_popup_factory* wrapper;
		unsafe NativeMainMenuGroupPopup* castPtr;

		private unsafe void Free()
		{
			mainmenu_group_popup_factory* wrapperLocal = wrapper;
			if (wrapperLocal != null)
			{
				SafeUnsafeNativeMethods.delete_obj(wrapperLocal, 1u);
				wrapper = null;
			}

			NativeMainMenuGroupPopup* ptr = castPtr;
			if (ptr != null)
			{
				SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
				castPtr = null;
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
			base.Dispose(false);
		}
	}
}
