/*
 * Configuration string variable that notifies listeners before it is written. GetVal reads the
 * current text through the native wrapper and decodes it as UTF-8. BeforeWriting handlers run when
 * FireBeforeWritingEvent or raise_BeforeWriting is called. Both disposal paths end in Free2.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public partial class CNotifyingCfgString : CCfgVar, IDisposable
	{
		unsafe protected CNotifyingCfgStringWrapper* wrapper;

		private BeforeWritingDelegate _BeforeWriting;

		private void Free()
		{
			Free2();
		}

		[DllImport("foo_managedWrapper.dll", CallingConvention=CallingConvention.Cdecl)]
		private static extern unsafe sbyte* Asyncfunc_cfg_string_get_val(cfg_string* str);

		unsafe public String GetVal()
		{
			sbyte* value = Asyncfunc_cfg_string_get_val((cfg_string*)wrapper);
			// A zero pointer from the native call yields null rather than an empty string.
			return Marshal.PtrToStringUTF8((IntPtr)value);
		}

		public delegate void BeforeWritingDelegate(CNotifyingCfgString sender);
		public event BeforeWritingDelegate BeforeWriting
		{
			// On an instance accessor, Synchronized locks on this object, so concurrent
			// subscriptions to one variable are serialised.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_BeforeWriting = (BeforeWritingDelegate)System.Delegate.Combine(_BeforeWriting, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_BeforeWriting = (BeforeWritingDelegate)System.Delegate.Remove(_BeforeWriting, value);
			}
		}

		protected void raise_BeforeWriting(CNotifyingCfgString sender)
		{
			BeforeWritingDelegate d = _BeforeWriting;
			if (d != null)
				d(sender);
		}

		public void FireBeforeWritingEvent()
		{
			// The sender is always this instance; raise_BeforeWriting lets a subclass pass a
			// different sender.
			BeforeWritingDelegate d = _BeforeWriting;
			if (d != null)
				d(this);
		}
		#region IDisposable Members

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				Free();
			} else {
				Free2();
			}
		}

		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		~CNotifyingCfgString()
		{
			Dispose(false);
		}
	}
}
