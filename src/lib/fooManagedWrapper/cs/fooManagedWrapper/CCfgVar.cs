/*
 * Declares an abstract base class that adds nothing to IFoobarService.
 */
namespace fooManagedWrapper
{
	public abstract class CCfgVar : IFoobarService
	{
	}
}
