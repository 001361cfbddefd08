// Stand-in for EZData's Context: the base of a data context bound to NGUI views.
namespace EZData
{
	public class Context
	{
	}
}
