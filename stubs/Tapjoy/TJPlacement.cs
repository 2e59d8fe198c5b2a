// Stand-in for the Tapjoy plugin's placements (no offer network here): content is ready after a request, and showing it is recorded.
using System;

namespace Tapjoy
{
	public delegate void TJPlacementHandler(TapjoyUnity.TJPlacement placement);
}

namespace TapjoyUnity
{
	[Serializable]
	public class TJPlacement
	{
		public static event Tapjoy.TJPlacementHandler OnRequestSuccess;

		public string PlacementName;
		public int ShowCount;
		bool contentReady;

		public static TJPlacement CreatePlacement(string placementName)
		{
			TJPlacement placement = new TJPlacement();
			placement.PlacementName = placementName;
			return placement;
		}

		public void RequestContent()
		{
			contentReady = true;
			if (OnRequestSuccess != null)
				OnRequestSuccess(this);
		}

		public bool IsContentReady()
		{
			return contentReady;
		}

		// Shown content is used up: the next show needs a new request.
		public void ShowContent()
		{
			if (!contentReady)
				return;
			contentReady = false;
			ShowCount++;
		}
	}
}
