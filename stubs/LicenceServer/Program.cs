// Stand-in for the licence server that activates a key: it listens on 127.0.0.1 at the port it is given
// and answers every request with a refusal, so no key ever activates the standard edition.
using System;
using System.Net;
using System.Text;

namespace LicenceServer
{
	static class Program
	{
		static void Main (string [] args)
		{
			string port = args.Length > 0 ? args [0] : "8750";
			var listener = new HttpListener ();
			listener.Prefixes.Add ("http://127.0.0.1:" + port + "/");
			listener.Start ();
			Console.WriteLine ("licence server stand-in on http://127.0.0.1:" + port + "/ refuses every key");
			while (true) {
				var context = listener.GetContext ();
				byte [] answer = Encoding.UTF8.GetBytes ("REFUSED: the licence key is not valid");
				context.Response.StatusCode = 403;
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.OutputStream.Write (answer, 0, answer.Length);
				context.Response.Close ();
			}
		}
	}
}
