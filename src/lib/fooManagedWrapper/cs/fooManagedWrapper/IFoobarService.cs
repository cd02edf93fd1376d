/*
 * Empty marker interface for wrapper service types such as CCfgVar.
 */
namespace fooManagedWrapper
{
	public interface IFoobarService
	{
	}
}
