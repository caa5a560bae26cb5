using NUnit.Framework;

namespace UniLinqTest
{
	[TestFixture]
	[Category("UniLinqTests")]
	partial class ThenByDescendingTest
	{
	}
}
