/*
 * Defines a data context that declares no values or methods of its own.
 */
using EZData;

public class ShopGUI : Context
{
}
