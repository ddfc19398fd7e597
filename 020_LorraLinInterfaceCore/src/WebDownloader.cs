using System;
using System.Net;
using System.Text;

namespace LorraLin.Interface.Core
{
	/// <summary>
	/// Downloads a page as text without blocking. The outcome comes back on a worker thread as
	/// DownloadSucceded (the text) or DownloadError (the exception), each with the userData given
	/// to DownloadAsync.
	/// </summary>
	internal class WebDownloader
	{
		public delegate void SuccededHandler(object sender, string data, object userData);
		public delegate void ErrorHandler(object sender, Exception ex, object userData);

		public event SuccededHandler DownloadSucceded;
		public event ErrorHandler DownloadError;

		public void DownloadAsync(string url, object userData)
		{
			var client = new WebClient();
			client.Encoding = Encoding.UTF8;
			client.DownloadStringCompleted += (s, e) =>
			{
				client.Dispose();
				if (e.Error != null)
				{
					var error = DownloadError;
					if (error != null) error(this, e.Error, e.UserState);
				}
				else
				{
					var succeded = DownloadSucceded;
					if (succeded != null) succeded(this, e.Result, e.UserState);
				}
			};
			client.DownloadStringAsync(new Uri(url), userData);
		}
	}
}
