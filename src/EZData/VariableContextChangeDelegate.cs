/*
 * Parameterless void delegate carrying neither the old nor the new context.
 */
namespace EZData
{
	public delegate void VariableContextChangeDelegate();
}
