/*
 * Abstract base for one menu command: subclasses supply the action, description, GUID and name,
 * while display text defaults to the name with no flags set.
 */
using System;
using System.Runtime.InteropServices;

namespace fooManagedWrapper
{
	public abstract class CCommand
	{
		public abstract void Execute();
		[return: MarshalAs(UnmanagedType.U1)]
		public abstract bool GetDescription(ref string desc);
		public abstract Guid GetGuid();
		public abstract string GetName();

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetDisplay(ref string text, ref uint flags)
		{
			text = GetName();
			flags = 0;
			return true;
		}
	}
}
