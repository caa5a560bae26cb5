/*
 * Checks that UniLinq's OrderBy followed by ThenBy sorts three-element Vector2 arrays by a float
 * key and then by a string key made from the other coordinate. Each assertion orders an input
 * array with OrderBy, uses ThenBy to break ties, and compares the result element by element with a
 * fixed expected array. The inputs cover every permutation of up, right and one under both key
 * orders, then arrays where one or both keys tie. Every expected order follows from comparing the
 * floats 0 and 1 and the strings "0" and "1".
 */
using System;
using System.Linq;
using NUnit.Framework;
using UnityEngine;

namespace UniLinqTest
{
    internal partial class ThenByTest
    {
        /// <summary>
        /// Each group of permutations shares one expected array, so a pass shows the order comes
        /// from the keys and not from where elements start in the input.
        /// </summary>
        [Test]
        public void TestValueTypeOrderByValueKeyThenByReferenceKeyThreeSequence()
        {
            // Keying on x gives up 0, right 1 and one 1, so up comes first. Right and one tie at
            // 1, and ThenBy compares their y values as text: right gives "0" and one gives "1", so
            // right comes before one.
            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one}));

            // Putting one before right in the input must not change the result, because the y
            // strings, not the input positions, order the tied pair.
            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.right},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.right, Vector2.one, Vector2.up},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.up, Vector2.right},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.right, Vector2.up},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one}));

            // With the keys swapped, y gives right 0, up 1 and one 1, so right leads. Up and one
            // tie, and their x strings "0" and "1" put up before one.
            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.up, Vector2.right, Vector2.one},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.right},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.right, Vector2.one, Vector2.up},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.up, Vector2.right},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.right, Vector2.up},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.right, Vector2.up, Vector2.one}));

            // All three elements have y = 1, so OrderBy separates nothing and ThenBy on the x text
            // does all the sorting: up's "0" comes before each one's "1". The two copies of one
            // are equal values, so their order relative to each other cannot affect the
            // comparison.
            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.one, Vector2.up},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.up, Vector2.one},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one}));

            // With x as the first key, up's 0 already puts it first, and the two copies of one tie
            // on both keys.
            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.one, Vector2.up},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.up, Vector2.one},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one}));

            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.up, Vector2.one, Vector2.one}));

            // Every element is equal, so both keys tie for every pair and the result must still
            // hold exactly three copies of one; no element may be dropped or repeated.
            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.one, Vector2.one},
                        v => v.y),
                    v => v.x.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.one, Vector2.one, Vector2.one}));

            // The same full tie with x as the first key, so the x-then-y path also has a case
            // where ThenBy sees only equal keys.
            Assert.That(
                UniLinq.Enumerable.ThenBy(
                    UniLinq.Enumerable.OrderBy(
                        new Vector2[] {Vector2.one, Vector2.one, Vector2.one},
                        v => v.x),
                    v => v.y.ToString()).SequenceEqual(
                        new Vector2[] {Vector2.one, Vector2.one, Vector2.one}));
        }
    }
}
