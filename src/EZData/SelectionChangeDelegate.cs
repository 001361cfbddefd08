/*
 * Parameterless void delegate; subscribers receive no details of the new selection.
 */
namespace EZData
{
	public delegate void SelectionChangeDelegate();
}
