using LorraLin.ClientServer;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class SmokeTests
	{
		[Fact]
		public void Logs_in_to_the_stand_in()
		{
			var client = TheProgram.LogIn();
			Assert.Equal(ConnectionStatus.Connected, client.CurrentStatus);
		}
	}
}
