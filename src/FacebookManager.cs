using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Shares the app link on Facebook; an empty image address shares the link without a photo.
/// </summary>
public class FacebookManager : Singleton<FacebookManager>
{
	public void ShareLink(string appLink, string imageUrl, string title, string message)
	{
		Uri photoUrl = null;
		if (string.IsNullOrEmpty(imageUrl) == false)
		{
			photoUrl = new Uri(imageUrl);
		}

		FB.ShareLink(new Uri(appLink), title, message, photoUrl);
	}
}
