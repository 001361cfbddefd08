/*
 * Defines an empty data context with no values or methods of its own.
 */
using EZData;

public class Inventory : Context
{
}
