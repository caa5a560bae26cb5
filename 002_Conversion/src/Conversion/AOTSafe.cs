using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Conversion
{
	/// <summary>
	/// Iterates any IEnumerable through reflection instead of foreach.
	/// </summary>
	public class AOTSafe
	{
		private delegate IEnumerator GetEnumerator();
		
		/// <summary>
		/// A very direct, inefficent implementation of foreach that works as expected
		/// but does _not_ support extremely large enumerables
		/// </summary>
		/// <exception cref="System.ArgumentException">
		/// If enumerable does not implement IEnumerable
		/// </exception>
		/// <exception cref="System.InvalidOperationException">
		/// If the reflection involved fails
		/// </exception>
		/// <param name="enumerable">
		/// A <see cref="System.Object"/>
		/// </param>
		/// <param name="action">
		/// A <see cref="Action<System.Object>"/>
		/// </param>
		public static void ForEach<T>(object enumerable, Action<T> action)
		{
			// A null enumerable does nothing, with no exception and no callback.
			if (null == enumerable)
			{// silently ignore null obj
				return;
			}
			Type genericEnumerableTypeInterface = typeof(IEnumerable);
			// Only the non-generic IEnumerable is tested; every generic IEnumerable<T> also
			// implements it, so generic collections pass.
			bool isEnumerableObj = enumerable.GetType().GetInterfaces().Contains(genericEnumerableTypeInterface);
			if (false == isEnumerableObj)
			{
				throw new ArgumentException("Object does not implement IEnumerable interface", "enumerable");
			}
			MethodInfo getEnumerator = genericEnumerableTypeInterface.GetMethod("GetEnumerator");
			if (null == getEnumerator)
			{
				throw new InvalidOperationException("Failed to get 'GetEnumerator()' method info from IEnumerable type");
			}
			
			IEnumerator enumerator = null;
			try
			{
				// The enumerator is assigned inside try so the finally block still sees whatever
				// was obtained if Invoke throws.
				enumerator = (IEnumerator)getEnumerator.Invoke(enumerable, null);
				if (enumerator is IEnumerator)
				{
					while (enumerator.MoveNext())
					{
						// The cast throws InvalidCastException when an element is not a T, which
						// stops iteration partway through.
						action((T)enumerator.Current);
					}
				}
			}
			finally
			{
				// Dispose runs even if the action throws; a null enumerator gives a null cast
				// result here and is skipped.
				IDisposable disposable = enumerator as IDisposable;
				if (null != disposable)
				{
					disposable.Dispose();
				}
			}
		}
	}
}
