// Host-side calls of the foobar2000 stand-in (foo_managedWrapper.c): what the player itself does.
// Compiled into the tests and the example; the wrapper library never calls them.
using System.Runtime.InteropServices;
using fooManagedWrapper;

internal static unsafe class FoobarHost
{
	private const string Dll = "foo_managedWrapper.dll";

	[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
	private static extern sbyte* console_text();

	public static string ConsoleText()
	{
		return new string(console_text());
	}

	[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
	private static extern NativeMetaDbHandle* host_new_metadb_handle(sbyte* path, double length);

	public static NativeMetaDbHandle* NewMetaDbHandle(string path, double length)
	{
		sbyte* pathPtr = CManagedWrapper.ToCString(path);
		NativeMetaDbHandle* handle = host_new_metadb_handle(pathPtr, length);
		CManagedWrapper.FreeCString(pathPtr);
		return handle;
	}

	// The references that all slots hold between them.
	[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
	public static extern int host_references();

	// Drops the host's own reference to a track handle.
	[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
	public static extern void delete_obj(NativeMetaDbHandle* handle, uint flags);

	[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
	private static extern file_info* host_new_file_info();
	[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
	private static extern void host_file_info_add_value(file_info* info, sbyte* name, sbyte* value);
	[DllImport(Dll, CallingConvention = CallingConvention.Cdecl)]
	public static extern void delete_file_info(file_info* info, uint flags);

	// Makes a file info from name/value pairs; a name given again adds a value to its field.
	public static file_info* NewFileInfo(params string[] meta)
	{
		file_info* info = host_new_file_info();
		for (int i = 0; i < meta.Length; i += 2)
		{
			sbyte* name = CManagedWrapper.ToCString(meta[i]);
			sbyte* value = CManagedWrapper.ToCString(meta[i + 1]);
			host_file_info_add_value(info, name, value);
			CManagedWrapper.FreeCString(name);
			CManagedWrapper.FreeCString(value);
		}
		return info;
	}
}
