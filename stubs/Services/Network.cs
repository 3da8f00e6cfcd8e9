// Stand-in for the PSM host's network services (Sce.PlayStation.Core.Services): always connected;
// a request is answered at once, in process, by the scoreboard stand-in (JsonHelper.cs).
using System;
using System.Threading;

namespace Sce.PlayStation.Core.Services
{
	public enum NetworkState { Connected }

	public static class Network
	{
		public static NetworkState State { get { return NetworkState.Connected; } }
	}

	public class NetworkRequest : IDisposable
	{
		readonly Func<string> answer;
		internal NetworkRequest(Func<string> answer) { this.answer = answer; }

		public NetworkResponse GetResponse() { return new NetworkResponse(answer()); }

		// Completes synchronously: the callback runs before this returns.
		public IAsyncResult BeginGetResponse(AsyncCallback callback)
		{
			var result = new Result(this, GetResponse());
			if (callback != null) callback(result);
			return result;
		}

		public NetworkResponse EndGetResponse(IAsyncResult result) { return ((Result)result).Response; }

		public void Dispose() { }

		sealed class Result : IAsyncResult
		{
			internal readonly NetworkResponse Response;
			readonly object state;
			internal Result(object state, NetworkResponse response) { this.state = state; Response = response; }
			public object AsyncState { get { return state; } }
			public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
			public bool CompletedSynchronously { get { return true; } }
			public bool IsCompleted { get { return true; } }
		}
	}

	public class NetworkResponse : IDisposable
	{
		readonly string body;
		internal NetworkResponse(string body) { this.body = body; }
		public NetworkStreamReader GetStreamReader() { return new NetworkStreamReader(body); }
		public void Dispose() { }
	}

	public class NetworkStreamReader : IDisposable
	{
		string rest;
		internal NetworkStreamReader(string body) { rest = body; }
		public string ReadToEnd() { string s = rest ?? ""; rest = ""; return s; }
		public void Close() { rest = null; }
		public void Dispose() { Close(); }
	}
}
