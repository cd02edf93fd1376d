/*
 * Static hub for configuration read and write notifications. Handlers subscribe to OnRead or
 * OnWrite. The public Fire methods and the protected raise methods invoke every handler in
 * subscription order, and OnWrite passes the reset flag through.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public class CManagedConfigIOCallback
	{
		public delegate void OnReadDelegate();
		private static OnReadDelegate _OnRead;
		public static event OnReadDelegate OnRead
		{
			// Synchronized on a static accessor locks on the type, so concurrent add and remove
			// calls cannot lose a handler from the combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_OnRead = (OnReadDelegate)System.Delegate.Combine(_OnRead, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_OnRead = (OnReadDelegate)System.Delegate.Remove(_OnRead, value);
			}
		}

		protected static void raise_OnRead()
		{
			OnReadDelegate d = _OnRead;
			if (d != null)
				d();
		}

		public delegate void OnWriteDelegate([MarshalAs(UnmanagedType.U1)] bool reset);
		private static OnWriteDelegate _OnWrite;
		public static event OnWriteDelegate OnWrite
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				_OnWrite = (OnWriteDelegate)System.Delegate.Combine(_OnWrite, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				_OnWrite = (OnWriteDelegate)System.Delegate.Remove(_OnWrite, value);
			}
		}
		protected static void raise_OnWrite([MarshalAs(UnmanagedType.U1)] bool reset)
		{
			OnWriteDelegate d = _OnWrite;
			if (d != null)
				d(reset);
		}

		public static void FireReadEvent()
		{
			// Copying the field to a local first means a handler removed on another thread cannot
			// make it null between the check and the call.
			OnReadDelegate d = _OnRead;
			if (d != null)
				d();
		}

		public static void FireWriteEvent([MarshalAs(UnmanagedType.U1)] bool reset)
		{
			OnWriteDelegate d = _OnWrite;
			if (d != null)
				d(reset);
		}
	}
}
