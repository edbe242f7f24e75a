using UnityEngine;
using UnityEngine.Advertisements;
using System.Runtime.CompilerServices;


// This script initializes Unity Ads.
// Attach this to any Game Object in your Scene.
public class UnityAdsInitializer : MonoBehaviour
{
    #region Unity Ads Identifiers

    [SerializeField] bool testMode = false;

    #endregion

    [SerializeField]
    private string androidGameId = "YOUR_UNITY_ADS_GAME_ID";

    void Start()
    {

        string gameId = null;

#if UNITY_ANDROID
                gameId = androidGameId;
#else
        gameId = androidGameId;
#endif
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId,testMode);
        }
    }
}
