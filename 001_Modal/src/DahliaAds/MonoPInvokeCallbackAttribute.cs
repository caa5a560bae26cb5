/*
 * Marker attribute for callbacks from native code; it stores no value.
 */
using System;

namespace DahliaAds
{
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type) {}
	}
}
