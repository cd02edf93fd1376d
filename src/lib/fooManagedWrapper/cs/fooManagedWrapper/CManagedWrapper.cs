/*
 * Starts the managed side of the wrapper and converts strings for native calls. Start copies the
 * six standard main-menu group Guids from the host into CMainMenuCommandsImpl, then loads the
 * component assemblies in the given folder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CManagedWrapper
	{
		// Called once by the host at start-up, before any component is created.
		public static List<IComponentClient> Start(string modulePath)
		{
			// These are read first because component constructors use them, for example as a
			// popup's parent.
			CMainMenuCommandsImpl.file = SafeUnsafeNativeMethods.mainmenu_group_guid(0);
			CMainMenuCommandsImpl.view = SafeUnsafeNativeMethods.mainmenu_group_guid(1);
			CMainMenuCommandsImpl.edit = SafeUnsafeNativeMethods.mainmenu_group_guid(2);
			CMainMenuCommandsImpl.playback = SafeUnsafeNativeMethods.mainmenu_group_guid(3);
			CMainMenuCommandsImpl.library = SafeUnsafeNativeMethods.mainmenu_group_guid(4);
			CMainMenuCommandsImpl.help = SafeUnsafeNativeMethods.mainmenu_group_guid(5);

			return new CComponentLoader().LoadComponentsInDir(modulePath, "dotnet_");
		}

		// foobar2000's strings are UTF-8.
		public static unsafe sbyte* ToCString(string str)
		{
			// Allocates with the COM task allocator; the caller must free the result with
			// FreeCString.
			return (sbyte*)Marshal.StringToCoTaskMemUTF8(str);
		}

		public static unsafe void FreeCString(sbyte* str)
		{
			Marshal.FreeCoTaskMem((IntPtr)str);
		}
	}
}
