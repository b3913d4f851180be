// Stand-in for the ConsoliAds ad SDK (outside code, not in this repository): no ad network is
// reached and no ad is shown; it only says which place asked.
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public readonly List<int> askedPlaces = new List<int>();

    public void ShowInterstitial(int place)
    {
        askedPlaces.Add(place);
        Debug.Log("[ads] interstitial asked at place " + place + ": no ad shown");
    }
}
