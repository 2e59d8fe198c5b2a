// Stand-in for the Google Mobile Ads (AdMob) plugin (no ad network here): an ad loads at once and reports it; banners and interstitials hold their state.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize(320, 50);

		public int Width { get; private set; }
		public int Height { get; private set; }

		public AdSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}

	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		Center,
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	// What banners and interstitials share: the ad unit, the load state and the events.
	public abstract class AdView
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public string AdUnitId { get; private set; }
		public bool Destroyed { get; private set; }
		protected bool loaded;

		protected AdView(string adUnitId)
		{
			AdUnitId = adUnitId;
		}

		public virtual void LoadAd(AdRequest request)
		{
			if (Destroyed || request == null)
			{
				Raise(AdFailedToLoad, new AdFailedToLoadEventArgs { Message = Destroyed ? "Ad was destroyed" : "No ad request" });
				return;
			}
			loaded = true;
			Raise(AdLoaded, EventArgs.Empty);
		}

		public virtual void Destroy()
		{
			Destroyed = true;
			loaded = false;
		}

		protected void RaiseOpened()
		{
			Raise(AdOpened, EventArgs.Empty);
		}

		protected void RaiseClosed()
		{
			Raise(AdClosing, EventArgs.Empty);
			Raise(AdClosed, EventArgs.Empty);
		}

		void Raise<T>(EventHandler<T> handler, T args)
		{
			if (handler != null)
				handler(this, args);
		}
	}

	// A banner shows itself once loaded; Show and Hide set whether it is on screen.
	// (AdOpened belongs to a click on the banner, which nobody makes here.)
	public class BannerView : AdView
	{
		public AdSize Size { get; private set; }
		public AdPosition Position { get; private set; }
		public bool IsVisible { get; private set; }

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
		{
			Size = adSize;
			Position = position;
		}

		public override void LoadAd(AdRequest request)
		{
			IsVisible = !Destroyed && request != null;
			base.LoadAd(request);
		}

		public void Show()
		{
			IsVisible = loaded;
		}

		public void Hide()
		{
			IsVisible = false;
		}

		public override void Destroy()
		{
			base.Destroy();
			IsVisible = false;
		}
	}

	// An interstitial is shown once: it opens and, with nobody watching, closes at once.
	public class InterstitialAd : AdView
	{
		public int ShowCount { get; private set; }

		public InterstitialAd(string adUnitId) : base(adUnitId)
		{
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded)
				return;
			loaded = false;
			ShowCount++;
			RaiseOpened();
			RaiseClosed();
		}
	}
}
