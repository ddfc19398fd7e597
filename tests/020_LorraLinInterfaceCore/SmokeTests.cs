using System;
using System.Threading;
using LorraLin.ClientServer;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class SmokeTests
	{
		[Fact]
		public void Logs_in_to_the_stand_in()
		{
			var main = TheProgram.Main;
			using (var server = new RobotServer("trader", "secret1"))
			{
				var client = ClientManager.RobotClient;
				TheProgram.OnUi(() =>
				{
					client.ServerAddress = server.Address;
					client.Login = "trader";
					client.TextPassword = "secret1";
					client.ConnectInWorkerThread();
				});
				for (int i = 0; i < 100 && client.CurrentStatus != ConnectionStatus.Connected; i++)
					Thread.Sleep(100);
				Assert.Equal(ConnectionStatus.Connected, client.CurrentStatus);
			}
		}
	}
}
