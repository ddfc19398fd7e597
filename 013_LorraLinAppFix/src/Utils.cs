/*
 * Turns a connector's Status into a display text built around the given name, worded three ways
 * for the client, acceptor and server methods. On Error, each of them appends the connector's
 * LastMessage.
 */
using LorraLin.ClientServer;

namespace LorraLin.App.Fix
{
	public static class Utils
	{
		/// <summary>
		/// WaitingToReconnect and any other unlisted status give "Unknown status in " followed by
		/// the name.
		/// </summary>
		internal static string GetClientName(IConnector connector, string connectorName)
		{
			return connector.Status switch
			{
				ConnectionStatus.Disconnected => "Not connected to " + connectorName, 
				ConnectionStatus.Disconnecting => "Disconnecting from " + connectorName, 
				ConnectionStatus.Connected => "Connected to " + connectorName, 
				ConnectionStatus.Connecting => "Connecting to " + connectorName, 
				ConnectionStatus.Error => "Error in " + connectorName + ": " + connector.LastMessage, 
				_ => "Unknown status in " + connectorName, 
			};
		}

		internal static string GetAcceptorName(IConnector connector, string connectorName)
		{
			return connector.Status switch
			{
				ConnectionStatus.Disconnected => "Waiting for " + connectorName, 
				ConnectionStatus.Disconnecting => "Disconnecting " + connectorName, 
				ConnectionStatus.Connected => "Connected to " + connectorName, 
				ConnectionStatus.Connecting => "Accepting " + connectorName, 
				ConnectionStatus.Error => "Error in " + connectorName + ": " + connector.LastMessage, 
				_ => "Unknown status in " + connectorName, 
			};
		}

		/// <summary>
		/// Only this version has a text for WaitingToReconnect, which also appends LastMessage. Its
		/// fallback names the unrecognised status and quotes both values.
		/// </summary>
		public static string GetServerName(IConnector connector, string connectorName)
		{
			return connector.Status switch
			{
				ConnectionStatus.Disconnected => "Not accepting " + connectorName, 
				ConnectionStatus.Disconnecting => "Stopping to accept " + connectorName, 
				ConnectionStatus.Connected => "Accepting " + connectorName, 
				ConnectionStatus.Connecting => "Starting to accept " + connectorName, 
				ConnectionStatus.Error => "Error in accepting " + connectorName + ": " + connector.LastMessage, 
				ConnectionStatus.WaitingToReconnect => "Waiting before accepting " + connectorName + ": " + connector.LastMessage, 
				_ => $"Unknown status '{connector.Status}' when accepting clients in '{connectorName}'", 
			};
		}
	}
}
