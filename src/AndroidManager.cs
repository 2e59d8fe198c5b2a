/*
 * Bridges the game to an Android plugin class and the current Unity activity. Outgoing calls go
 * through the static plugin class or the activity object, and results arrive as strings in the
 * ReturnCall… and …_J methods, which store them in public fields or raise events. Both Java
 * handles are created in Awake only on Android, so every outgoing call does nothing on other
 * platforms. A purchase runs InAppInit, then InAppBuyItem, then a consume result string that is
 * parsed, mapped to an item enum, reported to GoogleServiceManager and handed to
 * OnInAppItemEventHandler subscribers.
 */
using UnityEngine;
using System;

public class AndroidManager : MonoBehaviour 
{
	AndroidJavaClass JavaClass = null;
	AndroidJavaObject ActiveJavaClass = null;

	public delegate void OnNormalBoolEvent(bool result);
	public event OnNormalBoolEvent    OnNetWorkStateEventHandler;

	public delegate void OnNormalIntEvent(int index);
	public event OnNormalIntEvent    OnInAppItemEventHandler;

	public int volumIndex = 0;

	public string Country = "ko";
	public bool   IsCountry = false;
	public bool   BuySend = false;
	public long Point = 0;

	public string username = string.Empty;

	private static AndroidManager instance;
	
	/// <summary>
	/// Creates a new GameObject carrying this component on the first call and returns the same one
	/// afterwards; the static field is assigned only here.
	/// </summary>
	public static AndroidManager GetInstance()
	{
		if (instance == null)
		{
			return instance = new GameObject("AndroidManager").AddComponent<AndroidManager>();		
		}
		return instance;
	}
	
	void Awake () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// Both handles stay null on any other platform, and the null guards in the call
			// methods rely on that.
			JavaClass = new AndroidJavaClass("com.Mirezo.GolfTrix.androidplugin.Plugin");

			AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			ActiveJavaClass = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	public  void CallJavaFunc( string FuncName )
	{
		if ( null == JavaClass )
			return;
		
		JavaClass.CallStatic( FuncName );
	}
	
	public  void CallJavaFunc( string FuncName , int division )
	{
		if ( null == JavaClass )
			return;
		
		JavaClass.CallStatic( FuncName , division );
	}

	public  void CallJavaFunc( string FuncName , string value )
	{
		if ( null == JavaClass )
			return;
		
		JavaClass.CallStatic( FuncName , value );
	}

	public void ReturnCallVolumeFunc( string volume )
	{
		// Convert.ToInt32 throws FormatException if the string is not an integer.
		volumIndex = Convert.ToInt32( volume );
	}

	public void ReturnCallCountryFunc( string country )
	{
		IsCountry = true;
		// Only ko and ja are kept as they are; any other code, for example fr, becomes en.
		// IsCountry records that an answer arrived, whatever it was.
		if( country.Equals( "ko" ) || country.Equals( "ja" ))
		{
			Country = country;
		}
		else
		{
			Country = "en";
		}
	}

	public void ReturnLearderboardPoint( string point )
	{
		Point = Convert.ToInt64( point );

		// Point is stored before ShowLeaderBoard runs, so anything that reads Point afterwards
		// sees the new value.
		GoogleServiceManager.GetInstance().ShowLeaderBoard();
	}
	
	public void IsNetworkState()
	{
		if ( null == ActiveJavaClass )
			return;
		
		ActiveJavaClass.Call( "GetNetState");
	}

	public void ReturnCallNetWorkState( string connect )
	{
		if (OnNetWorkStateEventHandler != null)
		{
			// Any string other than the literal text null counts as connected; for example, wifi
			// gives true and null gives false.
			OnNetWorkStateEventHandler( connect != "null" );
		}
	}

	public void InAppInit( bool bDebug = false )
	{
		string strPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
		if ( null == ActiveJavaClass )
			return;
		
		ActiveJavaClass.Call( "InAppInit_U", strPublicKey, bDebug );
	}

	void InAppInitResult_J(string strResult)
	{
	}

	public void InAppBuyItem(string strItemId)
	{
		if (null != ActiveJavaClass)
		{
			// BuySend is set only when the call is actually made, and nothing here clears it.
			BuySend = true;
			ActiveJavaClass.Call("InAppBuyItem_U", strItemId);
		}
	}

	void InAppBuyItemResult_J(string strResult)
	{
		int iResultCode = Convert.ToInt32( strResult );
		// Code -1005 is ignored; every other code, 0 included, is logged under a failed-code
		// screen name.
		switch( iResultCode )
		{
		case -1005 : 
			break;
		default :
			GoogleServiceManager.GetInstance().GoogleAnalyticsScreen("[INAPP_ITEM_FAILED_CODE_" + iResultCode + "]");
			break;
		}
	}

	void InAppConsumeResult_J(string strResult)
	{
		Option option = new Option();
		option.FromString(strResult);
		
		// Result 0 means the consume succeeded. The Sku must exactly match an INVEN_ITEM_TYPE
		// member name, or Enum.Parse throws.
		if( ( int ) option.GetValueInt( "Result" ) == 0 )
		{
			string strOrderId = option.GetValueString("OrderId");
			string strSKU = option.GetValueString("Sku");
			string purchaseData = option.GetValueString("purchaseData");
			string signature = option.GetValueString("signature");

			SharedData.INVEN_ITEM_TYPE itemindex = (SharedData.INVEN_ITEM_TYPE)System.Enum.Parse( typeof( SharedData.INVEN_ITEM_TYPE), strSKU );
			
			GameItemDesc itemdesc = Singleton<GameManager>.Instance.GameItemDescManager.GetItemDesc( (int)itemindex );
			
			if( itemdesc != null )
			{
				double pricedata = 0;
				// Sets a fixed price per coin pack for the transaction report; any item type not
				// listed is reported with 0.
				switch( itemindex )
				{
					case SharedData.INVEN_ITEM_TYPE.golftrix_10coins:
						pricedata = 1100;
					break;
					case SharedData.INVEN_ITEM_TYPE.golftrix_120coins:
						pricedata = 11000;
					break;
					case SharedData.INVEN_ITEM_TYPE.golftrix_1800coins:
						pricedata = 110000;
					break;
					case SharedData.INVEN_ITEM_TYPE.golftrix_390coins:
						pricedata = 33000;
					break;
					case SharedData.INVEN_ITEM_TYPE.golftrix_55coins:
						pricedata = 5500;
					break;
					case SharedData.INVEN_ITEM_TYPE.golftrix_750coins:
						pricedata = 55000;
					break;
				}
				GoogleServiceManager.GetInstance().GoogleTransaction( strSKU , pricedata );
			}
			
			// The item is granted only through subscribers; with none attached, the order is only
			// logged as an error.
			if (OnInAppItemEventHandler != null)
			{
				OnInAppItemEventHandler(( int )itemindex );
				GoogleServiceManager.GetInstance().GoogleAnalyticsScreen("[INAPP_] SKU : " + strSKU + "_ORDERID : " + strOrderId );
			}
			else
			{
				GoogleServiceManager.GetInstance().GoogleAnalyticsScreen("[INAPP_ERROR_0] SKU : " + strSKU + "_ORDERID : " + strOrderId );
			}
		}
		else
		{
			int result = ( int ) option.GetValueInt( "Result" );
			GoogleServiceManager.GetInstance().GoogleAnalyticsScreen("[INAPP_ERROR_" + result + "]" );
		}
		option = null;
	}

	void Start () 
	{
	
	}

	void Update () 
	{
		
	}
}
