/*
 * Parameterless void callback signature, named for clearing a collection's items.
 */
namespace EZData
{
	public delegate void ItemsClearDelegate();
}
