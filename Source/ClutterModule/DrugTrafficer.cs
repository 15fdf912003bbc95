/*
 * An empty public class that declares no members.
 */
namespace ClutterModule
{
	public class DrugTrafficer
	{
	}
}
