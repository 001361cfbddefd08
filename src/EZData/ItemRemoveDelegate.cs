/*
 * Callback signature taking only the integer position of a removed item.
 */
namespace EZData
{
	public delegate void ItemRemoveDelegate(int position);
}
