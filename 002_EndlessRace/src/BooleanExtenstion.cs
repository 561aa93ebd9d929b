/*
 * Converts a bool to 1 for true and 0 for false.
 */
using System;

public static class BooleanExtenstion
{
	public static int ToInt(this Boolean value)
	{
		return value ? 1 : 0 ;
	}
}
