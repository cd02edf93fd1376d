/*
 * Creates the native string behind a CNotifyingCfgString from its Guid and default, and deletes it
 * at most once.
 */
using System;

namespace fooManagedWrapper
{
	public partial class CNotifyingCfgString
	{
		public unsafe CNotifyingCfgString(Guid guid, string def)
		{
			// The UTF-8 default is only needed for the call and is freed straight after it.
			sbyte* defPtr = CManagedWrapper.ToCString(def);
			wrapper = SafeUnsafeNativeMethods.new_notifying_cfg_string(guid, defPtr);
			CManagedWrapper.FreeCString(defPtr);
		}

		private unsafe void Free2()
		{
			// Setting wrapper to null after the delete makes any later call do nothing.
			CNotifyingCfgStringWrapper* wrapperLocal = wrapper;
			if (wrapperLocal != null)
			{
				SafeUnsafeNativeMethods.delete_notifying_cfg_string(wrapperLocal);
				wrapper = null;
			}
		}
	}
}
