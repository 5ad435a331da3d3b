// Stand-in for FBUtil, the Facebook SDK's helper for reading Graph API answers: the scores list and the picture
// URL out of their JSON, and the picture URL of a user. The SDK stand-in never answers a request, so these only
// ever read what they are given.
using System.Collections.Generic;
using MiniJSON;

public static class FBUtil {
	// The "data" list of a scores answer; empty when there is none.
	public static List<object> DeserializeScores(string response) {
		var answer = Json.Deserialize(response) as Dictionary<string, object>;
		object data;
		if (answer != null && answer.TryGetValue("data", out data) && data is List<object>) return (List<object>)data;
		return new List<object>();
	}

	// The "data.url" of a picture answer; null when there is none.
	public static string DeserializePictureURLString(string response) {
		var answer = Json.Deserialize(response) as Dictionary<string, object>;
		object data, url;
		if (answer == null || !answer.TryGetValue("data", out data)) return null;
		var picture = data as Dictionary<string, object>;
		return picture != null && picture.TryGetValue("url", out url) ? url as string : null;
	}

	// The Graph API path of a user's picture, of the size and type asked for.
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null) {
		var query = new List<string>();
		if (width.HasValue) query.Add("width=" + width.Value);
		if (height.HasValue) query.Add("height=" + height.Value);
		if (type != null) query.Add("type=" + type);
		query.Add("redirect=false");
		return "/" + facebookID + "/picture?" + string.Join("&", query.ToArray());
	}
}
