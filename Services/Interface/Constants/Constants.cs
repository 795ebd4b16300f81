/*
 * Empty subclass bringing the infrastructure Constants into this namespace.
 */
namespace LanraFen.Services.Interface.Constants
{
	public class Constants : LanraFen.Infrastructure.Interface.Constants.Constants
	{
	}
}
