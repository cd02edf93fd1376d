/*
 * Sends managed text to the host console as an error, a plain message or a warning. Each method
 * converts the string to a native C string and passes it to the matching cdecl export of
 * foo_managedWrapper.dll. The buffer is freed only after that call returns.
 */
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CConsole
	{
		[DllImport("foo_managedWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		private static unsafe extern void cm_Error(sbyte* str);

		public static unsafe void Error(string text)
		{
			sbyte* strPtr = CManagedWrapper.ToCString(text);
			cm_Error(strPtr);
			CManagedWrapper.FreeCString(strPtr);
		}

		[DllImport("foo_managedWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		private static unsafe extern void cm_Write(sbyte* str);

		public static unsafe void Write(string text)
		{
			sbyte* strPtr = CManagedWrapper.ToCString(text);
			cm_Write(strPtr);
			CManagedWrapper.FreeCString(strPtr);
		}

		[DllImport("foo_managedWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
		private static unsafe extern void cm_Warning(sbyte* str);

		public static unsafe void Warning(string text)
		{
			sbyte* strPtr = CManagedWrapper.ToCString(text);
			cm_Warning(strPtr);
			CManagedWrapper.FreeCString(strPtr);
		}
	}
}
