/*
 * An empty class with only a parameterless constructor.
 */
using VELRALIX;

namespace VELRALIX
{
	public class TriggeredEvents
	{
		public TriggeredEvents ()
		{
		}
	}
}
