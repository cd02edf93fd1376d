/*
 * Owns a native copy of a file's info record and compares metadata between two such copies. The
 * constructor allocates raw memory and copy-constructs into it. Dispose and the finalizer delete
 * the copy once and null the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class FileInfo : IDisposable
	{
		unsafe file_info_impl* fileInfo;

		public unsafe FileInfo(file_info* src)
		{
			file_info_impl* mem = (file_info_impl*)SafeUnsafeNativeMethods.new_opr(456u);
			file_info_impl* copy;
			bool constructed = false;
			try {
				copy = mem == null ? null : SafeUnsafeNativeMethods.mycopy(mem, src);
				constructed = true;
			} finally {
				if (!constructed)
					SafeUnsafeNativeMethods.delete_opr(mem);
			}
			fileInfo = copy;
		}

		private unsafe void Free()
		{
			file_info_impl* ptr = fileInfo;
			if (ptr != null) {
				SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
				fileInfo = null;
			}
		}

		private unsafe void Free2()
		{
			file_info_impl* ptr = fileInfo;
			if (ptr != null) {
				SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
				fileInfo = null;
			}
		}

		[DllImport("foo_managedWrapper", CallingConvention=CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I1)]
		private static extern unsafe bool meta_is_equal(file_info* src1, file_info* src2);
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool IsMetaEqual(FileInfo info1, FileInfo info2)
		{
			// Both arguments must be non-null; a disposed FileInfo passes a null pointer to the
			// native comparison.
			return meta_is_equal((file_info*)info1.fileInfo, (file_info*)info2.fileInfo);
		}
#region IDisposable Members

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				file_info_impl* ptr = fileInfo;
				if (ptr != null) {
					SafeUnsafeNativeMethods.delete_obj(ptr, 1u);
					fileInfo = null;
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

		~FileInfo()
		{
			Dispose(false);
		}
	}

}
