/*
 * Sends a file and its instructions to a remoting object on the local machine and returns the
 * converted bytes. Each call registers a TCP channel, connects, calls ConvertFile, and unregisters
 * the channel even if the call throws. The lock keeps calls on one instance from overlapping.
 */
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting;

namespace GalmeLix
{
	public class RemoteFileProcessClient
	{
		public RemoteFileProcessClient()
		{
		}

		public byte[] ProcessFile(string fileName, string instructions, byte[] file)
		{
			// register a client channel for the duration of the call
			lock(this)
			{
				TcpChannel channel = new TcpChannel(0);
				ChannelServices.RegisterChannel(channel);
        
				try
				{
					RemotingFileTransfer transfer = (RemotingFileTransfer) RemotingServices.Connect(
						typeof(RemotingFileTransfer),"tcp://localhost:65100/RemoteFileProcessor");
      
					return transfer.ConvertFile(fileName, instructions, file);
				}
				finally
				{
					ChannelServices.UnregisterChannel(channel);
				}
			}
		}
	}
}
