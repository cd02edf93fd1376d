/*
 * Owns a native copy of a media database handle and reads the track's path and length from it. The
 * handle is deleted only while SafeUnsafeNativeMethods.isInitialised() reports true; otherwise it
 * is left as it is.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CMetaDBHandle : IDisposable
	{

		unsafe NativeMetaDbHandle* handle;

		public unsafe CMetaDBHandle(NativeMetaDbHandle* src)
		{
			NativeMetaDbHandle* t = (NativeMetaDbHandle*) SafeUnsafeNativeMethods.new_opr(4u);
			t = t == null ? null : SafeUnsafeNativeMethods.mycopy(t, src);
			handle = t;
		}

		private unsafe void Free()
		{
			if(!SafeUnsafeNativeMethods.isInitialised())
				return;
			
			NativeMetaDbHandle* ptr = handle;
			if(ptr != null)
			{
				SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
				handle = null;
			}
			
		}

		private unsafe void Free2()
		{
			if(!SafeUnsafeNativeMethods.isInitialised())
				return;
			
			NativeMetaDbHandle* ptr = handle;
			if(ptr != null)
			{
				SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
				handle = null;
			}
		}

		public unsafe string GetPath()
		{
			if(handle == null)
				throw new NullReferenceException("GetPath() called on a MetaDBHandle containing NULL handle");

			// get_ptr unwraps the stored handle, and the loop then counts bytes up to the
			// terminating zero; for example, the bytes "a/b" followed by 0 give a length of 3.
			sbyte* path = SafeUnsafeNativeMethods.get_path((metadb_handle*)SafeUnsafeNativeMethods.get_ptr(handle));
			sbyte* end = path;
			while(*end != 0) ++end;

			// The decoder throws on invalid UTF-8 instead of substituting characters.
			return new String(path, 0, (int)(end - path), new UTF8Encoding(true,true));
		}

		[DllImport("foo_managedWrapper", CallingConvention=CallingConvention.Cdecl)]
		private static extern unsafe double get_length(metadb_handle* handle);

		public unsafe double GetLength()
		{
			// Unwraps the handle the same way GetPath does and returns the native length value
			// unchanged.
			return get_length((metadb_handle*)SafeUnsafeNativeMethods.get_ptr(handle));
		}

#region IDisposable Members

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				// If the native side is no longer initialised, the pointer is neither deleted nor
				// nulled.
				if (SafeUnsafeNativeMethods.isInitialised()) {
					NativeMetaDbHandle* t = handle;
					if (t != null) {
						SafeUnsafeNativeMethods.delete_obj(t, 1u);
						handle = null;
					}
				}
			} else {
				Free();
			}
		}

		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

#endregion

		~CMetaDBHandle()
		{
			Dispose(false);
		}
	}

}
