// Stand-in for Unity's UnityEngine.WWW: a GET request run in the background; an empty or invalid url ends at once
// with an error.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;
		string failure;

		public string url { get; }

		public WWW(string url)
		{
			this.url = url;
			if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
				failure = "Invalid URL";
			else
				request = client.GetStringAsync(uri);
		}

		public bool isDone => request == null || request.IsCompleted;

		public string error
		{
			get
			{
				if (failure != null || request == null || !request.IsCompleted)
					return failure;
				return request.IsCompletedSuccessfully ? null : request.Exception?.GetBaseException().Message ?? "Request failed";
			}
		}
	}
}
