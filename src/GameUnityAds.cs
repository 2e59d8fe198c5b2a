/*
 * Wraps Unity Ads for one shared object: UnityAdsShow plays an ad when one is ready. Callers then
 * poll two flags: FinishFalg turns true once the result arrives, and UnityAdsFinish tells whether
 * the viewing counts as completed.
 */
using UnityEngine.Advertisements;


public class GameUnityAds : Singleton<GameUnityAds>
{
    public bool UnityAdsFinish = false;
    public bool FinishFalg =true;
    
    // Use this for initialization
    public void InitUnityAds(string id)
    {
        if (Advertisement.isSupported)
        {
            // The false argument keeps test mode off.
            Advertisement.Initialize(id, false);      
        }              
    }

    public bool IsAdsReady(string zoneid = null)
    {
        return Advertisement.IsReady(zoneid);
    }
    
    // 전체 광고재생
    public void UnityAdsShow(string zoneid = null, bool NoneSkip = false)
    {
        // With no ad ready nothing is shown and both flags keep their earlier values.
        if (Advertisement.IsReady(zoneid))
        {
            UnityAdsFinish = false;
            FinishFalg = false;

            Advertisement.Show(zoneid, new ShowOptions
            {
                resultCallback = result =>
                {
                    switch (result)
                    {
                        case ShowResult.Finished:
                            UnityAdsFinish = true;
                            break;
                        
                        case ShowResult.Failed:
                            UnityAdsFinish = false;
                            break;

                        case ShowResult.Skipped:
                            // A skip counts as completed only when NoneSkip is true.
                            UnityAdsFinish = NoneSkip;                           
                            break;                      
                    }
                    
                    FinishFalg = true;
                }
            });

        }       
    }
   
}
