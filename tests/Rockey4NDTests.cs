using Rockey4ND;
using Xunit;

namespace Tests
{
	public class Rockey4NDTests
	{
		[Fact]
		public void ControlInitialisesTheKeyDriverThroughTheStandIn()
		{
			// Without a bound native library the constructor throws (zero rva, or DllNotFoundException).
			using (var control = new Rockey4NDControl())
				Assert.Equal("Rockey4NDControl", control.Name);
		}
	}
}
