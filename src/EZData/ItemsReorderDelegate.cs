/*
 * Callback signature carrying an item's old and new integer positions.
 */
namespace EZData
{
	public delegate void ItemsReorderDelegate(int oldPosition, int newPosition);
}
