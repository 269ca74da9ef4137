// Stand-in for the Facebook SDK: no sign-in and nothing is posted; Init is done at once and a
// post is printed.
using System;
using UnityEngine;

namespace Facebook
{
	public static class FB
	{
		public static void Init(Action onInitComplete)
		{
			onInitComplete();
		}

		public static void Feed(string linkName, string linkDescription, string picture)
		{
			Engine.show("facebook post " + linkName + " / " + linkDescription + " / " + picture);
		}
	}
}
