/*
 * Declares the native entry points of the wrapper library, and opaque structs for native types
 * that the managed side only handles by pointer. Many entries are overloads that differ only in
 * pointer type. An overload without an EntryPoint binds to the export of its own name, so one
 * native function serves every slot type. Entries that set EntryPoint map a managed name to
 * another export. Strings cross as UTF-8 sbyte pointers, and Guids are passed by value.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	// The native types, which the managed side only points at.
	public struct NativeContextMenuItem { }
	public struct NativeMainMenuCommands { }
	public struct NativeMainMenuGroup { }
	public struct NativeMainMenuGroupPopup { }
	public struct NativeMetaDbHandle { }
	public struct NativeMainMenuCommandsFactory { }
	/// <summary>
	/// commonInit allocates memory of this type and casts it to NativeMainMenuCommandsFactory for
	/// the native factory.
	/// </summary>
	public struct CMainMenuCommandsFactoryWrapper { }
	public struct mainmenu_group_popup_factory { }
	public struct metadb_handle { }
	public struct file_info { }
	/// <summary>
	/// Memory that the file_info overload of mycopy fills with a copy of a file_info.
	/// </summary>
	public struct file_info_impl { }
	public struct cfg_string { }
	public struct CNotifyingCfgStringWrapper { }

	internal static unsafe class SafeUnsafeNativeMethods
	{
		/// <summary>
		/// FoobarHost imports from the same library name, so the tests and the example see the
		/// state these calls change.
		/// </summary>
		private const string Dll = "foo_managedWrapper.dll";

		/// <summary>
		/// Raw native allocation of size bytes; commonInit uses it for the factory memory.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void* new_opr(uint size);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void delete_opr(void* ptr);

		// A service pointer is a slot holding one reference to a host service.
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeContextMenuItem* construct(NativeContextMenuItem* slot);
		/// <summary>
		/// Each construct overload takes an empty slot in memory the caller provides, and all of
		/// them reach the single export named construct.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeMainMenuCommands* construct(NativeMainMenuCommands* slot);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeMainMenuGroup* construct(NativeMainMenuGroup* slot);

		/// <summary>
		/// Copies src into slot; these five overloads share the export named mycopy.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeContextMenuItem* mycopy(NativeContextMenuItem* slot, NativeContextMenuItem* src);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeMainMenuCommands* mycopy(NativeMainMenuCommands* slot, NativeMainMenuCommands* src);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeMainMenuGroup* mycopy(NativeMainMenuGroup* slot, NativeMainMenuGroup* src);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeMainMenuGroupPopup* mycopy(NativeMainMenuGroupPopup* slot, NativeMainMenuGroupPopup* src);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern NativeMetaDbHandle* mycopy(NativeMetaDbHandle* slot, NativeMetaDbHandle* src);
		/// <summary>
		/// File infos are copied by mycopy_file_info into memory typed as file_info_impl rather
		/// than into a slot.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "mycopy_file_info")]
		public static extern file_info_impl* mycopy(file_info_impl* mem, file_info* src);

		/// <summary>
		/// The delete_obj overloads release a slot, and FoobarHost's delete_obj reaches the same
		/// export to drop the host's own track reference.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void delete_obj(NativeContextMenuItem* slot, uint flags);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void delete_obj(NativeMainMenuCommands* slot, uint flags);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void delete_obj(NativeMainMenuGroup* slot, uint flags);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void delete_obj(NativeMainMenuGroupPopup* slot, uint flags);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void delete_obj(NativeMetaDbHandle* slot, uint flags);
		/// <summary>
		/// File info copies and popup factories are released by their own exports, delete_file_info
		/// and delete_factory.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "delete_file_info")]
		public static extern void delete_obj(file_info_impl* info, uint flags);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "delete_factory")]
		public static extern void delete_obj(mainmenu_group_popup_factory* factory, uint flags);

		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void* get_ptr(NativeMetaDbHandle* slot);
		/// <summary>
		/// Takes a metadb_handle pointer rather than a slot, and returns the path as a UTF-8 C
		/// string.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern sbyte* get_path(metadb_handle* handle);
		/// <summary>
		/// The bool comes back as one byte (U1), not as the default four-byte Win32 BOOL.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool isInitialised();

		// Enumerates the registered services of one kind (NativeServiceKind).
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void* service_enumerator_new(int kind);
		/// <summary>
		/// Frees an enumerator made by service_enumerator_new; NativeServiceEnumerator does this
		/// once on Dispose.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void service_enumerator_delete(void* enumerator);
		/// <summary>
		/// Three typed names for the one export service_enumerator_has_next; the slot passed must
		/// match the kind the enumerator was created with.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "service_enumerator_has_next")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool context_menu_item_enumerator_has_next(void* enumerator, NativeContextMenuItem* slot);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "service_enumerator_has_next")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool mainmenu_commands_enumerator_has_next(void* enumerator, NativeMainMenuCommands* slot);
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl, EntryPoint = "service_enumerator_has_next")]
		[return: MarshalAs(UnmanagedType.U1)]
		public static extern bool mainmenu_group_enumerator_has_next(void* enumerator, NativeMainMenuGroup* slot);

		// A factory registers its service with the host until it is deleted.
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void mynew_mainmenu_commands_factory_impl(NativeMainMenuCommandsFactory* factory);
		/// <summary>
		/// Counterpart of mynew_mainmenu_commands_factory_impl, taking the same factory memory.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void mydelete_mainmenu_commands_factory_impl(NativeMainMenuCommandsFactory* factory);
		/// <summary>
		/// Registers a popup group from its Guid, its parent group's Guid, a sort priority and a
		/// UTF-8 name; the only release declared for the returned type is the delete_obj overload
		/// mapped to delete_factory.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern mainmenu_group_popup_factory* new_mainmenu_group_popup_factory(Guid guid, Guid parent, uint priority, sbyte* name);
		/// <summary>
		/// Indexes 0 to 5 give the file, view, edit, playback, library and help groups, in the
		/// order Start reads them.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern Guid mainmenu_group_guid(int index);

		/// <summary>
		/// def is a UTF-8 copy that the caller frees right after the call.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern CNotifyingCfgStringWrapper* new_notifying_cfg_string(Guid guid, sbyte* def);
		/// <summary>
		/// Deletes a string made by new_notifying_cfg_string; Free2 calls this at most once per
		/// string.
		/// </summary>
		[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
		public static extern void delete_notifying_cfg_string(CNotifyingCfgStringWrapper* str);
	}
}
