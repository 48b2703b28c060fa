// Stand-in for the game's web services (not the real servers): `mono WebServices.exe PORT SEEDFILE`
// starts the Server below and keeps serving until the process is ended.
using System;
using System.Threading;

namespace WebServices
{
	static class Program
	{
		static void Main(string[] args)
		{
			new Server().Start(int.Parse(args[0]), args[1]);
			Console.WriteLine("WebServices listening on port " + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
