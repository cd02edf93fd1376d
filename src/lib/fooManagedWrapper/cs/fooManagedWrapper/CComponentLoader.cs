/*
 * Loads plugin assemblies and builds one IComponentClient from each. LoadComponentsInDir scans a
 * directory for matching DLLs and passes each path to LoadComponent. LoadComponent creates the
 * first type assignable to the interface through its parameterless constructor. A file that fails
 * is reported to the host console through CConsole and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;

namespace fooManagedWrapper
{
	public class CComponentLoader
	{

		/// <summary>
		/// Returns null when no type in the assembly matches, and LoadComponentsInDir adds that
		/// null to its list as is.
		/// </summary>
		public IComponentClient LoadComponent(string assemblyName)
		{
			Type baseType = typeof(IComponentClient);
			Assembly assembly = Assembly.LoadFrom(assemblyName);

			Type[] types = assembly.GetTypes();

			for (int i = 0; i < types.Length; i++)
			{
				Type t = types[i];

				if (baseType.IsAssignableFrom(t))
					return createInstance(t);
			}

			return null;
		}

		public List<IComponentClient> LoadComponentsInDir(string dirName, string filePrefix)
		{
			try
			{
				DirectoryInfo dirInfo = new DirectoryInfo(dirName);
				// The type is qualified because this namespace has its own FileInfo; a prefix of
				// "foo_" matches, for example, "foo_x.dll".
				System.IO.FileInfo[] filesInfo = dirInfo.GetFiles(filePrefix + "*.dll");
				List<IComponentClient> clientsList = new List<IComponentClient>();


				foreach (System.IO.FileInfo fileInfo in filesInfo)
				{
					try
					{
					    clientsList.Add(LoadComponent(fileInfo.FullName));
					}
					catch (Exception ee)
					{
						String errorMsg = "Error loading .NET component " + fileInfo.FullName +  " error message : " + ee.Message;
						CConsole.Error(errorMsg);
					}
				}

				return clientsList;
			}
			catch (Exception e)
			{
				String errorMsg = "Error loading .NET components from directory " + dirName + " error message : " + e.Message
					+ ". You should probably run foobar2000 from the directory containing the components directory.";
				CConsole.Error(errorMsg);

				return new List<IComponentClient>();
			}
		}

		protected IComponentClient createInstance(Type type)
		{
			return type.GetConstructor(Type.EmptyTypes).Invoke(null) as IComponentClient;
		}



	}
}
