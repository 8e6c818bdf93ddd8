// Stand-in for the Google Analytics (v3) Unity plugin's component: a session that only prints its start.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession() => Debug.Log("GoogleAnalytics: session started");
}
