/*
 * Enumerates the services of one kind that the host has registered, over a native enumerator
 * handle. The base class opens the handle for its kind and frees it on Dispose, while derived
 * classes implement MoveNext and Current. Each object is its own enumerator and cannot be reset,
 * so every pass needs a new object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace fooManagedWrapper
{
	/// <summary>
	/// These values are passed as int to service_enumerator_new and must match the native side's
	/// kinds.
	/// </summary>
	internal enum NativeServiceKind
	{
		ContextMenuItem = 0,
		MainMenuCommands = 1,
		MainMenuGroup = 2
	}

	// Enumerates the host's registered services of one kind; the derived classes fill current.
	public abstract unsafe class NativeServiceEnumerator<TService, TNative> : IEnumerable<TService>, IEnumerator<TService> where TNative : unmanaged
	{
		protected void* enumerator;
		protected TNative* current;

		internal NativeServiceEnumerator(NativeServiceKind kind)
		{
			enumerator = SafeUnsafeNativeMethods.service_enumerator_new((int)kind);
		}

		public abstract bool MoveNext();

		public abstract TService Current
		{
			get;
		}

		object IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		/// <summary>
		/// Enumeration is one pass only, because GetEnumerator hands back this object rather than a
		/// fresh one.
		/// </summary>
		public void Reset()
		{
			throw new NotSupportedException();
		}

		public IEnumerator<TService> GetEnumerator()
		{
			return this;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this;
		}

		protected virtual void Dispose(bool disposing)
		{
			// Frees the native enumerator once and sets it to null, so later calls do nothing;
			// there is no finalizer here, so the object must be disposed, as foreach and Count do.
			if (enumerator != null)
			{
				SafeUnsafeNativeMethods.service_enumerator_delete(enumerator);
				enumerator = null;
			}
		}

		void IDisposable.Dispose()
		{
			Dispose(true);
		}
	}

	public abstract class NativeContextMenuItemEnumerator : NativeServiceEnumerator<CContextMenuItem, NativeContextMenuItem>
	{
		internal NativeContextMenuItemEnumerator() : base(NativeServiceKind.ContextMenuItem)
		{
		}
	}

	public abstract class NativeMainMenuCommandsEnumerator : NativeServiceEnumerator<CMainMenuCommands, NativeMainMenuCommands>
	{
		internal NativeMainMenuCommandsEnumerator() : base(NativeServiceKind.MainMenuCommands)
		{
		}
	}

	public abstract class NativeMainMenuGroupEnumerator : NativeServiceEnumerator<CMainMenuGroup, NativeMainMenuGroup>
	{
		internal NativeMainMenuGroupEnumerator() : base(NativeServiceKind.MainMenuGroup)
		{
		}
	}
}
