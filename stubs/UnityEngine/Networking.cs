// Stand-in for Unity's web requests (UnityEngine.Networking.UnityWebRequest and the older WWW): real HTTP
// requests through .NET's HttpClient, which takes the standard http_proxy setting, so that the rewards
// server's stand-in on this machine answers them in place of the hosts the game names.
using System;
using System.Buffers.Binary;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking {
	public class DownloadHandler {
		public string text;
	}

	public class UnityWebRequest {
		internal static readonly HttpClient client = new HttpClient ();
		readonly HttpRequestMessage request;
		AsyncOperation operation;
		public bool isError;
		public string error;
		public long responseCode;
		public readonly DownloadHandler downloadHandler = new DownloadHandler ();

		UnityWebRequest (HttpRequestMessage request) {
			this.request = request;
		}

		public bool isDone { get { return operation != null && operation.isDone; } }

		public static UnityWebRequest Get (string uri) {
			return new UnityWebRequest (new HttpRequestMessage (HttpMethod.Get, uri));
		}

		/// <summary>Sends postData URL-encoded as a form body, as Unity does.</summary>
		public static UnityWebRequest Post (string uri, string postData) {
			return new UnityWebRequest (new HttpRequestMessage (HttpMethod.Post, uri) {
				Content = new StringContent (Uri.EscapeDataString (postData), Encoding.UTF8, "application/x-www-form-urlencoded")
			});
		}

		public AsyncOperation Send () {
			operation = new AsyncOperation { task = Run () };
			return operation;
		}

		/// <summary>Releases the request; its response can't be read after.</summary>
		public void Dispose () {
			request.Dispose ();
		}

		async Task Run () {
			try {
				HttpResponseMessage response = await client.SendAsync (request);
				responseCode = (long)response.StatusCode;
				downloadHandler.text = await response.Content.ReadAsStringAsync ();
			} catch (HttpRequestException e) {
				error = e.Message;
				isError = true;
			}
		}
	}
}

namespace UnityEngine {
	public class WWW {
		readonly Task task;
		byte[] bytes;
		public string error;

		public WWW (string url) {
			task = Load (url);
		}

		async Task Load (string url) {
			try {
				HttpResponseMessage response = await Networking.UnityWebRequest.client.GetAsync (url);
				bytes = await response.Content.ReadAsByteArrayAsync ();
				if (!response.IsSuccessStatusCode) {
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (HttpRequestException e) {
				error = e.Message;
			}
		}

		public bool isDone { get { return task.IsCompleted; } }

		/// <summary>Releases the downloaded bytes; text and texture can't be read after.</summary>
		public void Dispose () {
			bytes = null;
		}

		public string text { get { return Encoding.UTF8.GetString (bytes); } }

		/// <summary>The downloaded PNG as a texture of the size its header gives.</summary>
		public Texture2D texture {
			get { return new Texture2D (BinaryPrimitives.ReadInt32BigEndian (bytes.AsSpan (16)), BinaryPrimitives.ReadInt32BigEndian (bytes.AsSpan (20))); }
		}
	}
}
