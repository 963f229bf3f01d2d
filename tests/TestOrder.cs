using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

[assembly: TestCollectionOrderer("Tests.DatabaseTestsFirst", "Tests")]

namespace Tests
{
	// xunit runs the test classes in any order. The database tests read the connection string of
	// app.config, which Mono no longer sees once a test has used System.Web's HttpUtility (the
	// domain then reads a web application's configuration), so they run first.
	public class DatabaseTestsFirst : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
		{
			return collections.OrderBy(c => c.DisplayName.EndsWith(".SqlServerTests") ? 0
				: c.DisplayName.EndsWith(".DataLayerTests") ? 1 : 2);
		}
	}
}
