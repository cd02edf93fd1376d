/*
 * Runs a component outside the player and does by hand what the host would do. Main starts the
 * wrapper, which loads the one ExampleComponent, and then fires the configuration read event. It
 * counts the registered menu services, then queries and executes each main-menu command by index.
 * It wraps a track handle and two file infos, fires the before-writing and write events, and
 * disposes everything at the end. ExampleComponent's constructor registers the commands, a popup
 * under View and a configuration string, and hooks console output to each event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using fooManagedWrapper;

namespace dotnet_example
{
	/// <summary>
	/// A main-menu command whose Guid, name and description are fixed at construction; executing it
	/// writes a line prefixed with its name to the host console.
	/// </summary>
	public class ExampleCommand : CCommand
	{
		readonly Guid guid;
		readonly string name;
		readonly string description;

		public ExampleCommand(Guid guid, string name, string description)
		{
			this.guid = guid;
			this.name = name;
			this.description = description;
		}

		public override void Execute()
		{
			CConsole.Write(name + ": Motörhead – Ace of Spades");
		}

		public override bool GetDescription(ref string desc)
		{
			desc = description;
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

	public class ExampleCommands : CMainMenuCommandsImpl
	{
		public ExampleCommands(List<CCommand> cmds) : base(cmds)
		{
		}

		/// <summary>
		/// The cast reads view, which only CManagedWrapper.Start sets; Start sets it before it
		/// constructs any component, so the popup below can use it too.
		/// </summary>
		public override Guid Parent
		{
			get { return (Guid)view; }
		}

		public override uint SortPriority
		{
			get { return (uint)Flags.PriorityBase; }
		}
	}

	// The component: foobar2000 loads it from dotnet_example.dll.
	public class ExampleComponent : IComponentClient
	{
		public readonly ExampleCommands Commands;
		public readonly CMainMenuGroupPopup Popup;
		public readonly CNotifyingCfgString Greeting;

		public ExampleComponent()
		{
			CConsole.Write("dotnet_example: loaded");
			Commands = new ExampleCommands(new List<CCommand>
			{
				new ExampleCommand(new Guid("e71a89d1-abbb-4ccc-aba3-72a75b91ed42"), "Now playing", "Writes the track now playing to the console"),
				new ExampleCommand(new Guid("8e2a4d4a-7d88-40f9-8f1f-6f1536eee336"), "Up next", "Writes the next track to the console")
			});
			Popup = new CMainMenuGroupPopup(new Guid("7841337c-2aef-4566-b468-a2542b5f6bf4"), (Guid)CMainMenuCommandsImpl.view, 0, "Example");
			Greeting = new CNotifyingCfgString(new Guid("b2606cae-ec95-43d8-8b05-60c0753779b7"), "Hello, Motörhead");
			// Greeting hands itself over as sender, so GetVal reads its current value at the time
			// of the event.
			Greeting.BeforeWriting += sender => CConsole.Write("Before writing: " + sender.GetVal());
			// These handlers go on static events, so they run for whoever raises those events,
			// here Main.
			CManagedConfigIOCallback.OnRead += () => CConsole.Write("Configuration read: " + Greeting.GetVal());
			CManagedConfigIOCallback.OnWrite += reset => CConsole.Write("Configuration written, reset: " + reset);
		}
	}

	// foobar2000's part, played over the stand-in host.
	public static class Program
	{
		public static unsafe void Main()
		{
			// Single throws unless exactly one component was loaded, and the cast assumes that
			// component is ExampleComponent.
			ExampleComponent component = (ExampleComponent)CManagedWrapper.Start(AppContext.BaseDirectory).Single();
			CManagedConfigIOCallback.FireReadEvent();

			// Each enumerator walks the host's registered services once, and Count disposes the
			// enumerator when it is done.
			Console.WriteLine("Main-menu groups: " + new CMainMenuGroupEnumerator().Count());
			Console.WriteLine("Main-menu commands: " + new CMainMenuCommandsEnumerator().Count());
			Console.WriteLine("Context-menu items: " + new CContextMenuItemEnumerator().Count());
			for (uint i = 0; i < component.Commands.CommandsCount; i++)
			{
				// When a command does not override its display, GetDisplay gives the command name
				// with flags 0, as MainMenuTests shows.
				string desc = null;
				string text = null;
				uint flags = 0;
				component.Commands.GetDescription(i, ref desc);
				component.Commands.GetDisplay(i, ref text, ref flags);
				Console.WriteLine("Command " + component.Commands.GetName(i) + ": " + desc + ", shown as \"" + text + "\"");
				component.Commands.Execute(i);
			}

			// The wrapper handle keeps the track after the host drops its own reference, so
			// GetPath and GetLength still answer.
			NativeMetaDbHandle* native = FoobarHost.NewMetaDbHandle("/music/Motörhead – Ace of Spades.flac", 169.0);
			CMetaDBHandle handle = new CMetaDBHandle(native);
			FoobarHost.delete_obj(native, 1u);
			Console.WriteLine("Track: " + handle.GetPath() + ", " + handle.GetLength() + " s");

			file_info* native1 = FoobarHost.NewFileInfo("artist", "Motörhead", "title", "Ace of Spades");
			// These are the same fields with the names in another case and order, which
			// IsMetaEqual treats as equal, so this prints True.
			file_info* native2 = FoobarHost.NewFileInfo("TITLE", "Ace of Spades", "ARTIST", "Motörhead");
			FileInfo info1 = new FileInfo(native1);
			FileInfo info2 = new FileInfo(native2);
			FoobarHost.delete_file_info(native1, 1u);
			FoobarHost.delete_file_info(native2, 1u);
			Console.WriteLine("Metadata equal: " + FileInfo.IsMetaEqual(info1, info2));

			// Fired before Greeting is disposed, because its handler reads the value through the
			// native string.
			component.Greeting.FireBeforeWritingEvent();
			CManagedConfigIOCallback.FireWriteEvent(false);

			handle.Dispose();
			info1.Dispose();
			info2.Dispose();
			component.Commands.Dispose();
			component.Popup.Dispose();
			component.Greeting.Dispose();
		}
	}
}
