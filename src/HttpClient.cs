using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs the game's HTTP requests as coroutines (GameMainUI starts them) and hands every answer to
/// GameNetManger: status 0 with the body, or status 1 with the error.
/// </summary>
public class HttpClient
{
	private static HttpClient _i;
	public static HttpClient i
	{
		get
		{
			if (_i == null) _i = new HttpClient();
			return _i;
		}
	}

	/// <summary>
	/// The parameters are added to the url as an escaped query string.
	/// </summary>
	public IEnumerator GET(string url, Dictionary<string, string> get, string cmd)
	{
		string Parameters = string.Empty;
		if (get != null)
		{
			foreach (KeyValuePair<string, string> p in get)
			{
				Parameters += (Parameters == string.Empty && url.IndexOf('?') < 0) ? "?" : "&";
				Parameters += p.Key + "=" + Uri.EscapeDataString(p.Value);
			}
		}
		WWW www = new WWW(url + Parameters);
		yield return www;

		if (www.error != null)
		{
			GameNetManger.i.NetResultCallBack(cmd, 1, www.error, get);
		}
		else
		{
			GameNetManger.i.NetResultCallBack(cmd, 0, www.text, get);
		}
	}

	/// <summary>
	/// The parameters are sent as form fields.
	/// </summary>
	public IEnumerator POST(string url, Dictionary<string, string> post, string cmd)
	{
		WWWForm form = new WWWForm();
		if (post != null)
		{
			foreach (KeyValuePair<string, string> p in post)
			{
				form.AddField(p.Key, p.Value);
			}
		}
		WWW www = new WWW(url, form);
		yield return www;

		if (www.error != null)
		{
			GameNetManger.i.NetResultCallBack(cmd, 1, www.error, post);
		}
		else
		{
			GameNetManger.i.NetResultCallBack(cmd, 0, www.text, post);
		}
	}

	/// <summary>
	/// A picture for key; on an error the texture handed on is null.
	/// </summary>
	public IEnumerator GETTexture(string url, string key)
	{
		WWW www = new WWW(url);
		yield return www;

		if (www.error != null)
		{
			GameNetManger.i.NetTextureFinished(key, 1, null);
		}
		else
		{
			GameNetManger.i.NetTextureFinished(key, 0, www.texture);
		}
	}
}
