/*
 * Tests main-menu commands, groups and context-menu items against the host's registries. Each
 * count comes from a fresh enumerator run through Count, which disposes every service it receives,
 * so counting leaves no references behind. The last test checks, with garbage collection, that
 * items left undisposed also give their references back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fooManagedWrapper;
using Xunit;

namespace fooManagedWrapper.Tests
{
	public class TestCommand : CCommand
	{
		public int Runs;
		readonly string name;
		readonly Guid guid = Guid.NewGuid();

		public TestCommand(string name)
		{
			this.name = name;
		}

		public override void Execute()
		{
			Runs++;
		}

		public override bool GetDescription(ref string desc)
		{
			desc = name + " description";
			return true;
		}

		public override Guid GetGuid()
		{
			return guid;
		}

		public override string GetName()
		{
			return name;
		}
	}

	/// <summary>
	/// Reports itself as disabled, while TestCommand keeps the default display, which shows the
	/// name with flags 0.
	/// </summary>
	public class DisabledCommand : TestCommand
	{
		public DisabledCommand(string name) : base(name)
		{
		}

		public override bool GetDisplay(ref string text, ref uint flags)
		{
			text = "(disabled)";
			flags = (uint)CMainMenuCommandsImpl.Flags.Disabled;
			return true;
		}
	}

	public class TestCommands : CMainMenuCommandsImpl
	{
		/// <summary>
		/// Starts with no commands; Add fills the protected list afterwards.
		/// </summary>
		public TestCommands()
		{
		}

		public TestCommands(List<CCommand> commands) : base(commands)
		{
		}

		public void Add(CCommand command)
		{
			cmds.Add(command);
		}

		public override Guid Parent
		{
			get { return Guid.Empty; }
		}

		public override uint SortPriority
		{
			get { return 0; }
		}
	}

	public class MainMenuTests
	{
		/// <summary>
		/// Disposing each service releases the host reference that its slot holds, and foreach also
		/// disposes the enumerator.
		/// </summary>
		static int Count<T>(IEnumerable<T> services) where T : IDisposable
		{
			int n = 0;
			foreach (T service in services)
			{
				service.Dispose();
				n++;
			}
			return n;
		}

		[Fact]
		public void ComponentCommandsAnswerByIndexAndAreRegisteredWhileTheyLive()
		{
			int before = Count(new CMainMenuCommandsEnumerator());
			TestCommand play = new TestCommand("Play");
			DisabledCommand stop = new DisabledCommand("Stop");
			// The same command can sit in two implementations, and each living implementation adds
			// one entry to the host's list.
			TestCommands commands = new TestCommands(new List<CCommand> { play, stop });
			TestCommands filled = new TestCommands();
			filled.Add(stop);
			Assert.Equal(before + 2, Count(new CMainMenuCommandsEnumerator()));

			Assert.Equal(2u, commands.CommandsCount);
			Assert.Equal(1u, filled.CommandsCount);
			Assert.Equal(stop.GetGuid(), filled.GetGuid(0));
			Assert.Equal("Stop", commands.GetName(1));
			string desc = null;
			Assert.True(commands.GetDescription(0, ref desc));
			Assert.Equal("Play description", desc);
			string text = null;
			// Preset to 5 to show that GetDisplay overwrites flags rather than leaving them as
			// they are.
			uint flags = 5;
			Assert.True(commands.GetDisplay(0, ref text, ref flags));
			Assert.Equal(("Play", 0u), (text, flags));
			Assert.True(commands.GetDisplay(1, ref text, ref flags));
			Assert.Equal(("(disabled)", 1u), (text, flags));
			commands.Execute(1);
			Assert.Equal((0, 1), (play.Runs, stop.Runs));

			// The second Dispose changes nothing: the count falls by one only, and falls again
			// only when filled is disposed.
			commands.Dispose();
			commands.Dispose();
			Assert.Equal(before + 1, Count(new CMainMenuCommandsEnumerator()));
			filled.Dispose();
			Assert.Equal(before, Count(new CMainMenuCommandsEnumerator()));
		}

		[Fact]
		public void GroupsAreTheHostsAndAPopupWhileItLives()
		{
			// The casts below read group fields that only Start sets.
			CManagedWrapper.Start(AppContext.BaseDirectory);
			Guid[] standard = { (Guid)CMainMenuCommandsImpl.file, (Guid)CMainMenuCommandsImpl.view, (Guid)CMainMenuCommandsImpl.edit,
				(Guid)CMainMenuCommandsImpl.playback, (Guid)CMainMenuCommandsImpl.library, (Guid)CMainMenuCommandsImpl.help };
			Assert.Equal(6, standard.Distinct().Count());
			Assert.DoesNotContain(Guid.Empty, standard);

			// The host has the six standard groups, and the popup adds a seventh only while it is
			// alive.
			Assert.Equal(6, Count(new CMainMenuGroupEnumerator()));
			CMainMenuGroupPopup popup = new CMainMenuGroupPopup(Guid.NewGuid(), standard[1], 0, "Motörhead");
			Assert.Equal(7, Count(new CMainMenuGroupEnumerator()));
			popup.Dispose();
			Assert.Equal(6, Count(new CMainMenuGroupEnumerator()));
		}

		[Fact]
		public void ContextMenuItemsAreTheHostsOwn()
		{
			Assert.Equal(3, Count(new CContextMenuItemEnumerator()));
			using (CContextMenuItemEnumerator items = new CContextMenuItemEnumerator())
				Assert.Throws<InvalidOperationException>(() => items.Current);

			// Items that are never disposed give back their reference when they are finalized.
			int references = ReferencesAfterCollection();
			// The items live only inside the lambda, so nothing in this method keeps them
			// reachable when the collector runs.
			Action takeItems = () => new CContextMenuItemEnumerator().ToList();
			takeItems();
			Assert.Equal(references, ReferencesAfterCollection());
		}

		static int ReferencesAfterCollection()
		{
			// Waits for finalizers, so that undisposed items release their slots before the host's
			// reference count is read.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			return FoobarHost.host_references();
		}
	}
}
