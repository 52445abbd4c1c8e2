// Stand-in for the CALLADEXFacebook plug-in, a posting service that is not rebuilt: it logs what it
// was asked to post.
using UnityEngine;

public static class CALLADEXFacebook
{
	public static void PublishFeed(string appId, string appSecret, string name, string caption, string description, string link, string picture, string pictureLink)
	{
		Debug.Log("Facebook: not posted: " + name + " / " + caption + " / " + description + " / " + link);
	}
}
