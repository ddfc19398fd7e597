using System;
using System.IO;
using EFMsgs;
using IxnoZa.Structures;
using LorraLin.ClientServer.EFFix;
using LorraLin.Interface.Core;
using Xunit;

namespace LorraLin.Tests.InterfaceCore
{
	public class CoreLicenseTests
	{
		[Fact]
		public void Validator_refuses_a_missing_file_and_a_file_not_signed()
		{
			var validator = new LorraLin.License.Validator { ShowErrorUi = false };
			string file = Path.GetTempFileName();
			try
			{
				File.Delete(file);
				Assert.Equal(LorraLin.License.Validator.Result.LicenseNotFound, validator.ValidateFile(file, "Interface"));
				File.WriteAllText(file, "<License><Client>Teste</Client></License>");
				Assert.Equal(LorraLin.License.Validator.Result.InvalidLicenseSignature, validator.ValidateFile(file, "Interface"));
			}
			finally
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// The server's licence notices (the XML filtered for the line, counts as "strategy:count"):
		/// the month's BestPrice count reaches the basic package's monthly limit, so a new BestPrice
		/// order needs the next package by serial (not the last one).
		/// </summary>
		[Fact]
		public void A_new_order_past_the_package_limit_needs_the_next_package()
		{
			var client = TheProgram.LogIn();
			string packages = "<Packages>" + Environment.NewLine
				+ "<Package id='basic' serial='1'><Name>Basico</Name><Limits><Strategies><BestPrice><Placed period='month'>3</Placed></BestPrice></Strategies></Limits></Package>"
				+ "<Package id='top' serial='5'><Name>Topo</Name><Limits><Strategies><BestPrice/></Strategies></Limits></Package>"
				+ "<Package id='pro' serial='2'><Name>Pro</Name><Limits><Strategies><BestPrice/></Strategies></Limits></Package>"
				+ "</Packages>";
			try
			{
				TheProgram.OnUi(() =>
				{
					Notify(client, NotifyCodes.UserLicense_Packages, EFFixClient.FilterXmlToSerialize(packages));
					Notify(client, NotifyCodes.UserLicense_MonthStrategyCounts, "BestPrice:3");
					Notify(client, NotifyCodes.UserLicense_PackageId, "basic");
				});
				var vo = new VirtualOrder { TargetStrategy = StrategyAlgorithm.BestPrice, Status = VirtualOrderStatus.ActiveAlone };
				vo.Symbols.Add("PETR4");
				LicensePackage needed = TheProgram.OnUi(() => DataManager.UserLicense.GetRequiredPackageForNewOrder(vo, out string reason));
				Assert.Equal("pro", needed.Id);
			}
			finally
			{
				// The session goes on under the licence of a new logon (the stand-in's).
				TheProgram.OnUi(() => client.Disconnect());
				TheProgram.LogIn();
			}
		}

		static void Notify(RobotClient client, NotifyCodes code, string text)
		{
			client.EfFixClient.Receiver.ForceReceive(client.EfFixClient, new EFNotifyMsg(code, text));
		}
	}
}
