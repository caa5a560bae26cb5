using NUnit.Framework;
using UnityEngine;

namespace UniLinqTest
{
    [TestFixture]
    [Category("UniLinqTests")]
    partial class ThenByTest
    {
	}
}
