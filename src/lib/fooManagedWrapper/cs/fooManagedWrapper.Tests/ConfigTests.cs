/*
 * Tests the notifying configuration string and the static configuration read and write events.
 * Handlers that are added and then removed must not run, the string must keep its default, and
 * Dispose must free the native string.
 */
using System;
using System.Collections.Generic;
using fooManagedWrapper;
using Xunit;

namespace fooManagedWrapper.Tests
{
	/// <summary>
	/// Exposes whether the native string has been freed, which Free2 marks by setting wrapper to
	/// null.
	/// </summary>
	public class TestCfgString : CNotifyingCfgString
	{
		public TestCfgString(Guid guid, string def) : base(guid, def)
		{
		}

		public unsafe bool Freed
		{
			get { return wrapper == null; }
		}
	}

	public class ConfigTests
	{
		[Fact]
		public void NotifyingCfgStringHoldsItsDefaultAndNotifiesBeforeWriting()
		{
			TestCfgString str = new TestCfgString(Guid.NewGuid(), "Motörhead – Ace of Spades");
			Assert.Equal("Motörhead – Ace of Spades", str.GetVal());

			List<CNotifyingCfgString> senders = new List<CNotifyingCfgString>();
			// One handler stays and one is removed again, so a single entry holding the string
			// itself proves both the removal and the sender passed.
			CNotifyingCfgString.BeforeWritingDelegate kept = s => senders.Add(s);
			CNotifyingCfgString.BeforeWritingDelegate removed = s => senders.Add(null);
			str.BeforeWriting += kept;
			str.BeforeWriting += removed;
			str.BeforeWriting -= removed;
			str.FireBeforeWritingEvent();
			Assert.Same(str, Assert.Single(senders));

			str.Dispose();
			Assert.True(str.Freed);
		}

		[Fact]
		public void ReadAndWriteEventsReachTheirHandlers()
		{
			List<string> calls = new List<string>();
			CManagedConfigIOCallback.OnReadDelegate read = () => calls.Add("read");
			CManagedConfigIOCallback.OnReadDelegate removedRead = () => calls.Add("removed read");
			CManagedConfigIOCallback.OnWriteDelegate write = reset => calls.Add("write " + reset);
			CManagedConfigIOCallback.OnWriteDelegate removedWrite = reset => calls.Add("removed write");
			CManagedConfigIOCallback.OnRead += read;
			CManagedConfigIOCallback.OnRead += removedRead;
			CManagedConfigIOCallback.OnRead -= removedRead;
			CManagedConfigIOCallback.OnWrite += write;
			CManagedConfigIOCallback.OnWrite += removedWrite;
			CManagedConfigIOCallback.OnWrite -= removedWrite;

			CManagedConfigIOCallback.FireReadEvent();
			CManagedConfigIOCallback.FireWriteEvent(true);
			CManagedConfigIOCallback.FireWriteEvent(false);
			// The events are static, so these handlers are taken off again; left on, later fires
			// in other tests would keep adding to this list.
			CManagedConfigIOCallback.OnRead -= read;
			CManagedConfigIOCallback.OnWrite -= write;
			Assert.Equal(new[] { "read", "write True", "write False" }, calls);
		}
	}
}
