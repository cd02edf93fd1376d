/*
 * Empty marker interface; the loader returns instances of the classes in component assemblies that
 * implement it.
 */
namespace fooManagedWrapper
{
	public interface IComponentClient
	{
	}
}
