// Stands in for the Facebook SDK for Unity (Facebook.Unity): a link share that only logs what
// would be posted.
using System;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL)
		{
			Debug.Log("Facebook: share link " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\" photo=" + photoURL);
		}
	}
}
