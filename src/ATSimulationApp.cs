/*
 * Declares an empty public class whose constructor does nothing.
 */
namespace WelraRel
{
	public class ATSimulationApp
	{
		public ATSimulationApp()
		{
		}
	}
}
