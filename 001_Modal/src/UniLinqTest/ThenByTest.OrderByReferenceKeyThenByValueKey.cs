/*
 * Tests that UniLinq's OrderBy followed by ThenBy sorts Unity Vector2 structs by a string primary
 * key, then breaks ties with a float secondary key. Each assertion feeds one ordering of up (0,1),
 * right (1,0) and one (1,1) through Enumerable.OrderBy and then Enumerable.ThenBy. The result is
 * checked against a fixed expected order using System.Linq's SequenceEqual.
 */
using NUnit.Framework;
using UniLinq;
using UnityEngine;

namespace UniLinqTest
{
	partial class ThenByTest
	{
		/// <summary>
		/// Every permutation of the three vectors must give the same output, so the result cannot
		/// depend on input order. The cases cover sorting by x and by y, repeated elements and
		/// identical elements.
		/// </summary>
		[Test]
		public void TestValueTypeOrderByReferenceKeyThenByValueKeyThreeSequence()
		{

			// Keying on x.ToString() gives up "0" and both right and one "1", so up sorts first.
			// The tie between "1" and "1" is then broken by y (right 0, one 1), giving up, right,
			// one.
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.up, Vector2.right, Vector2.one }, v => v.x.ToString()), v => v.y), new []{Vector2.up, Vector2.right, Vector2.one}));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.up, Vector2.one, Vector2.right }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.right, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.right, Vector2.up, Vector2.one }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.right, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.right, Vector2.one, Vector2.up }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.right, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.up, Vector2.right }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.right, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.right, Vector2.up }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.right, Vector2.one }));
			// Keying on y.ToString() gives right "0" and both up and one "1", so right sorts
			// first. The x key then breaks the tie (up 0, one 1), giving right, up, one.
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.up, Vector2.right, Vector2.one }, v => v.y.ToString()), v => v.x), new[] { Vector2.right, Vector2.up, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.up, Vector2.one, Vector2.right }, v => v.y.ToString()), v => v.x), new[] { Vector2.right, Vector2.up, Vector2.one }));

			// These are the remaining four permutations for the y-then-x case, and each must give
			// the same result.
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.right, Vector2.up, Vector2.one }, v => v.y.ToString()), v => v.x), new[] { Vector2.right, Vector2.up, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.right, Vector2.one, Vector2.up }, v => v.y.ToString()), v => v.x), new[] { Vector2.right, Vector2.up, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.up, Vector2.right }, v => v.y.ToString()), v => v.x), new[] { Vector2.right, Vector2.up, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.right, Vector2.up }, v => v.y.ToString()), v => v.x), new[] { Vector2.right, Vector2.up, Vector2.one }));

			// With two copies of one, up and one still tie on the y string "1". The x key (0
			// against 1) puts up ahead of both copies, which stay together because they are equal.
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.one, Vector2.up }, v => v.y.ToString()), v => v.x), new[] { Vector2.up, Vector2.one, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.up, Vector2.one }, v => v.y.ToString()), v => v.x), new[] { Vector2.up, Vector2.one, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.up, Vector2.one, Vector2.one }, v => v.y.ToString()), v => v.x), new[] { Vector2.up, Vector2.one, Vector2.one }));
			// The x-first key gives up "0" against one "1", so up comes first without needing the
			// y key.
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.one, Vector2.up }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.one, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.up, Vector2.one }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.one, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.up, Vector2.one, Vector2.one }, v => v.x.ToString()), v => v.y), new[] { Vector2.up, Vector2.one, Vector2.one }));
			// When all elements are equal, both keys tie everywhere, so the output must still
			// contain three copies of one.
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.one, Vector2.one }, v => v.y.ToString()), v => v.x), new[] { Vector2.one, Vector2.one, Vector2.one }));
			Assert.That(System.Linq.Enumerable.SequenceEqual(Enumerable.ThenBy(Enumerable.OrderBy(new[] { Vector2.one, Vector2.one, Vector2.one }, v => v.x.ToString()), v => v.y), new[] { Vector2.one, Vector2.one, Vector2.one }));
		}
	}
}
