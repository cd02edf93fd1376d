/*
 * Prepares a main-menu commands implementation: an empty command list for subclasses to fill, and
 * a native factory that registers the implementation with the host.
 */
using System.Collections.Generic;

namespace fooManagedWrapper
{
	public unsafe abstract partial class CMainMenuCommandsImpl
	{
		// Registers the commands with the host, until Dispose.
		private unsafe void commonInit()
		{
			cmds = new List<CCommand>();
			wrapper = (CMainMenuCommandsFactoryWrapper*)SafeUnsafeNativeMethods.new_opr(4u);
			SafeUnsafeNativeMethods.mynew_mainmenu_commands_factory_impl((NativeMainMenuCommandsFactory*)wrapper);
		}
	}
}
