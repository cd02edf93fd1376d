/*
 * Managed side of a main menu commands provider. Each per-index member forwards to the CCommand at
 * that position in cmds, so native callers address commands by an index from 0 to CommandsCount
 * minus 1. Parent and SortPriority are left to subclasses. The native factory wrapper is deleted
 * on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public unsafe abstract partial class CMainMenuCommandsImpl : IFoobarService, IDisposable
	{
		unsafe protected CMainMenuCommandsFactoryWrapper* wrapper;

		protected List<CCommand> cmds;

		public static ValueType file;
		public static ValueType view;
		public static ValueType edit;
		public static ValueType playback;
		public static ValueType library;
		public static ValueType help;

		public CMainMenuCommandsImpl()
		{
			commonInit();
		}

		public CMainMenuCommandsImpl(List<CCommand> _cmds)
		{
			commonInit();
			cmds = _cmds;
		}

		private unsafe void Free()
		{
			CMainMenuCommandsFactoryWrapper* wrapperLocal = wrapper;
			if (wrapperLocal != null)
			{
				SafeUnsafeNativeMethods.mydelete_mainmenu_commands_factory_impl((NativeMainMenuCommandsFactory*)wrapperLocal);
				SafeUnsafeNativeMethods.delete_opr(wrapperLocal);
			}
		}

		private void Free2()
		{
			this.Dispose();
		}

		public virtual uint CommandsCount
		{
			get
			{
				return (uint) cmds.Count;
			}
		}

		public virtual Guid GetGuid(uint index)
		{
			// The uint index is cast to int; an index at or above cmds.Count throws
			// ArgumentOutOfRangeException.
			return cmds[(int)index].GetGuid();
		}

		public virtual string GetName(uint index)
		{
			return cmds[(int)index].GetName();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetDescription(uint index, ref string desc)
		{
			return cmds[(int)index].GetDescription(ref desc);
		}

		public virtual void Execute(uint index)
		{
			cmds[(int)index].Execute();
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetDisplay(uint index, ref string text, ref uint flags)
		{
			return cmds[(int)index].GetDisplay(ref text, ref flags);
		}

		/// <summary>
		/// Checked and Disabled are separate bits in GetDisplay flags, so a value of 3 means both.
		/// Cast to the uint SortPriority, PriorityLast (-1) becomes 0xFFFFFFFF, the largest value,
		/// and PriorityBase is 65536.
		/// </summary>
		public enum Flags
		{
			PriorityLast = -1,
			PriorityDontCare = Int32.MinValue,
			PriorityBase = 0x10000,
			Checked = 2,
			Disabled = 1
		};

		#region IDisposable Members

		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				CMainMenuCommandsFactoryWrapper* wrapperLocal = wrapper;
				if (wrapperLocal != null) {
					// The wrapper is torn down on the native side first and its memory released
					// after that; nulling it afterwards makes a second Dispose a no-op.
					SafeUnsafeNativeMethods.mydelete_mainmenu_commands_factory_impl((NativeMainMenuCommandsFactory*)wrapperLocal);
					 SafeUnsafeNativeMethods.delete_opr(wrapperLocal);
					wrapper = null;
				}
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
		public abstract Guid Parent
		{
			get;
		}

		public abstract uint SortPriority
		{
			get;
		}

		~CMainMenuCommandsImpl()
		{
			Dispose(false);
		}
	}
}
