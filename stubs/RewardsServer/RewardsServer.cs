// Stand-in for the game's rewards server, a game's server that isn't rebuilt here. It knows the players
// given at its start, each with a round, keeps their trophies, pets and profile values in memory, and
// answers the game's calls in the form the game reads. Each POST body is SendReady's output, which it
// decrypts with the game's key; it prints each request decrypted. The game's requests reach it through
// the http_proxy setting, so it routes by path alone.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class RewardsServer {
	const string sAvatarPng = "iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAIAAAAlC+aJAAAAS0lEQVR42u3PMQ0AAAwDoPo33UrYvQQckD4XAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAYHLAMpT0sIcNbcEAAAAAElFTkSuQmCC";

	/// <summary>Usage: port name=round ...</summary>
	public static void Main (string[] args) {
		Start ("http://127.0.0.1:" + args [0], args.Skip (1)).WaitForShutdown ();
	}

	/// <summary>The JSON request that SendReady encrypted into the URL-encoded form body.</summary>
	public static string Decrypt (string sBody) {
		using TripleDES tds = TripleDES.Create ();
		tds.Key = MD5.HashData (Encoding.UTF8.GetBytes ("YOUR_ENCRYPTION_KEY"));
		tds.Mode = CipherMode.ECB;
		byte[] data = Convert.FromBase64String (WebUtility.UrlDecode (sBody));
		return Encoding.UTF8.GetString (tds.CreateDecryptor ().TransformFinalBlock (data, 0, data.Length));
	}

	/// <summary>Starts the server on sUrl (port 0 takes a free one; app.Urls tells which) for players given as name=round.</summary>
	public static WebApplication Start (string sUrl, IEnumerable<string> players) {
		ConcurrentDictionary<string, int> rounds = new ConcurrentDictionary<string, int> (players.Select (p => p.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])));
		ConcurrentDictionary<string, string> owned = new ConcurrentDictionary<string, string> ();
		WebApplicationBuilder builder = WebApplication.CreateBuilder ();
		builder.Logging.SetMinimumLevel (LogLevel.Warning);
		WebApplication app = builder.Build ();
		app.Urls.Add (sUrl);

		app.MapGet ("/rewards/screenNameFromGPN/{name}", (string name) => {
			Console.WriteLine ("rewards server: screenNameFromGPN " + name);
			return rounds.ContainsKey (name) ? Results.Json (new { result = "success", screenName = name, created = "", funCoins = 0 }) : Results.Json (new { result = "not found" });
		});
		app.MapGet ("/rewards/getMPRRound/{name}", (string name) => {
			Console.WriteLine ("rewards server: getMPRRound " + name);
			return rounds.TryGetValue (name, out int iRound) ? Results.Text (iRound.ToString ()) : Results.NotFound ();
		});
		app.MapGet ("/rewards/getAvatarByGPN/{name}", (string name) => {
			Console.WriteLine ("rewards server: getAvatarByGPN " + name);
			return rounds.ContainsKey (name) ? Results.Bytes (Convert.FromBase64String (sAvatarPng), "image/png") : Results.NotFound ();
		});
		app.MapPost ("/rewards/{call}", async (string call, HttpRequest request) => {
			string sIn = Decrypt (await new StreamReader (request.Body).ReadToEndAsync ());
			Console.WriteLine ("rewards server: " + call + " " + sIn);
			Dictionary<string, string> req = JsonSerializer.Deserialize<Dictionary<string, string>> (sIn);
			string sPlayer = req ["deviceID"];
			if (!rounds.ContainsKey (sPlayer)) {
				return Results.Json (new { result = "user not found" });
			}
			switch (call) {
			case "awardPet":
				return Results.Json (new { result = owned.TryAdd (sPlayer + "/pet/" + req ["pet"], "") ? "success" : "reached limit" });
			case "awardRandomPossession":
				string sCode = req ["possessionGroup"] + "-" + System.Random.Shared.Next (1, 100);
				owned [sPlayer + "/possession/" + sCode] = "";
				return Results.Json (new { result = "success", screenName = sPlayer, possessionGroup = req ["possessionGroup"], possessionCode = sCode, possessionDescription = sCode });
			case "userProfileSet":
				owned [sPlayer + "/profile/" + req ["key"]] = req ["value"];
				return Results.Json (new { result = "success", screenName = sPlayer, key = req ["key"], value = req ["value"] });
			case "userProfileGet":
				return Results.Json (new { result = "success", screenName = sPlayer, key = req ["key"], value = owned.GetValueOrDefault (sPlayer + "/profile/" + req ["key"], "0") });
			case "mprAdvanceRound":
				rounds.AddOrUpdate (sPlayer, 0, (sName, iRound) => iRound + 1);
				return Results.Json (new { result = "success" });
			case "awardTrophy":
				owned [sPlayer + "/trophy/" + req ["trophyCodes"]] = "";
				return Results.Json (new { result = "success" });
			case "sendChat":
				return Results.Json (new { result = "success" });
			default:
				return Results.NotFound ();
			}
		});
		app.Start ();
		Console.WriteLine ("rewards server: listening on " + string.Join (", ", app.Urls));
		return app;
	}
}
