// Stand-in for the remote file processor at tcp://localhost:65100/RemoteFileProcessor that
// GalmeLix.RemoteFileProcessClient calls: a .NET Remoting server on 127.0.0.1:65100 whose
// RemoteFileProcessor converts PostScript to PDF for the instruction "pdf" through
// GalmeLix.ConvertPSFileToPDF (so GhostScript must be where that finds it from the working directory).
namespace FileProcessorStub
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Runtime.Remoting;
	using System.Runtime.Remoting.Channels;
	using System.Runtime.Remoting.Channels.Tcp;
	using System.Threading;
	using GalmeLix;

	public class RemoteFileProcessor : MarshalByRefObject, RemotingFileTransfer
	{
		public byte[] ConvertFile(string fileName, string instruction, byte[] fileToConvert)
		{
			if(instruction != "pdf")
				throw new NotSupportedException("Unknown instruction: " + instruction);

			string input = Path.GetTempFileName();
			string output = input + ".pdf";
			try
			{
				File.WriteAllBytes(input, fileToConvert);
				ConvertPSFileToPDF.ConvertFile(input, output);
				return File.ReadAllBytes(output);
			}
			finally
			{
				File.Delete(input);
				File.Delete(output);
			}
		}
	}

	public class Program
	{
		public static void Main()
		{
			Hashtable properties = new Hashtable();
			properties["port"] = 65100;
			properties["bindTo"] = "127.0.0.1";
			ChannelServices.RegisterChannel(new TcpChannel(properties, null, null), false);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemoteFileProcessor), "RemoteFileProcessor", WellKnownObjectMode.SingleCall);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
