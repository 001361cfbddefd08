/*
 * Parameterless void delegate; callers pass no property name or value.
 */
namespace EZData
{
	public delegate void NotifyPropertyChanged();
}
