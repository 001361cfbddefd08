/*
 * Callback signature taking an insert position and the inserted Context item.
 */
namespace EZData
{
	public delegate void ItemInsertDelegate(int position, Context insertedItem);
}
