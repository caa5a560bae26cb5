/*
 * Exposes Array.Find and the three Array.Sort overloads as extension methods, so an array can be
 * searched or sorted in place with instance-style calls.
 */
using System;

public static class ArrayExtensions
{
	public static Type Find<Type>(this Type[] array, Predicate<Type> predicate)
	{
		return Array.Find<Type>(array, predicate);
	}

	public static void Sort<Type>(this Type[] array)
	{
		Array.Sort<Type>(array);
	}

	public static void Sort<Type>(this Type[] array, Comparison<Type> comparison)
	{
		Array.Sort<Type>(array, comparison);
	}

	public static void Sort<Type>(this Type[] array, System.Collections.Generic.IComparer<Type> compare)
	{
		Array.Sort<Type>(array, compare);
	}
}
