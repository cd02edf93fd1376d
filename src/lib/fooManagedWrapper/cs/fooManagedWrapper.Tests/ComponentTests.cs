/*
 * Checks how the wrapper loads components and how it reports to the host console. The test
 * assembly itself serves as a component, since it holds TestComponent. It is copied under
 * different names into fresh temporary folders.
 */
using System.Collections.Generic;
using System.IO;
using fooManagedWrapper;
using Xunit;

// The tests share one stand-in host.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fooManagedWrapper.Tests
{
	public class TestComponent : IComponentClient
	{
	}

	public class ComponentTests
	{
		/// <summary>
		/// Path of this test assembly, copied below as component files.
		/// </summary>
		static readonly string self = typeof(TestComponent).Assembly.Location;

		[Fact]
		public void StartLoadsEachComponentInTheFolder()
		{
			string dir = Directory.CreateTempSubdirectory().FullName;
			File.Copy(self, Path.Combine(dir, "dotnet_a.dll"));
			File.Copy(self, Path.Combine(dir, "dotnet_b.dll"));
			File.Copy(self, Path.Combine(dir, "other.dll"));

			Assert.IsType<TestComponent>(new CComponentLoader().LoadComponent(self));
			List<IComponentClient> components = CManagedWrapper.Start(dir);
			// other.dll is skipped, because Start only loads files whose names start with dotnet_.
			Assert.Equal(2, components.Count);
			Assert.All(components, c => Assert.IsType<TestComponent>(c));
		}

		[Fact]
		public void LoadingErrorsReachTheConsole()
		{
			string dir = Directory.CreateTempSubdirectory().FullName;
			File.Copy(self, Path.Combine(dir, "dotnet_a.dll"));
			File.WriteAllText(Path.Combine(dir, "dotnet_broken.dll"), "not an assembly");
			CComponentLoader loader = new CComponentLoader();

			// The unreadable file is reported and skipped, and the valid file next to it still
			// loads.
			Assert.IsType<TestComponent>(Assert.Single(loader.LoadComponentsInDir(dir, "dotnet_")));
			Assert.Contains("ERROR: Error loading .NET component " + Path.Combine(dir, "dotnet_broken.dll"), FoobarHost.ConsoleText());

			// A missing folder yields an empty list and a console error rather than an exception.
			Assert.Empty(loader.LoadComponentsInDir(Path.Combine(dir, "missing"), "dotnet_"));
			Assert.Contains("ERROR: Error loading .NET components from directory " + Path.Combine(dir, "missing"), FoobarHost.ConsoleText());
		}

		[Fact]
		public void ConsoleReceivesEachKindOfMessage()
		{
			CConsole.Write("Motörhead – Ace of Spades");
			CConsole.Warning("Motörhead – Ace of Spades");
			CConsole.Error("Motörhead – Ace of Spades");

			// EndsWith is used because the console text keeps every message from earlier tests;
			// each message ends in a newline.
			Assert.EndsWith("Motörhead – Ace of Spades\nWARNING: Motörhead – Ace of Spades\nERROR: Motörhead – Ace of Spades\n", FoobarHost.ConsoleText());
		}
	}
}
