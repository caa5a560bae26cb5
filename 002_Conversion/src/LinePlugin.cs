/*
 * Opens `lineURL` with the URL-escaped message in its placeholder, then always returns true.
 */
using UnityEngine;

public class LinePlugin{

	public static string lineURL = "http://line.me/R/msg/text/?{0}";

	public static bool LineStart(string message){

		string buildMessage = string.Format(lineURL, WWW.EscapeURL(message));

		Application.OpenURL(buildMessage);

		return true;

	}

}
