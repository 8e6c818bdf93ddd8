// Stand-in for the Supersonic (ironSource) ads SDK: rewarded videos that are always available once initialised and,
// when shown, are watched to the end (opened, started, ended, rewarded, closed), or, when a test sets
// UnityHost.RewardedVideo.ClosedEarly, closed before their end (no rewarded event).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Supersonic
{
    public static Supersonic Agent { get; } = new Supersonic();
    bool initialised;

    public void start() => Debug.Log("Supersonic: started");
    public void onPause() { }
    public void onResume() { }

    public void initRewardedVideo(string appKey, string userId)
    {
        initialised = true;
        SupersonicEvents.RaiseInit();
    }

    public bool isRewardedVideoAvailable() => initialised;

    public void showRewardedVideo()
    {
        if (!initialised)
        {
            Debug.Log("Supersonic: no rewarded video to show");
            return;
        }
        bool closedEarly = UnityHost.RewardedVideo.ClosedEarly;
        Debug.Log("Supersonic: rewarded video shown and " + (closedEarly ? "closed before its end" : "watched to the end"));
        SupersonicEvents.RaiseWatched(closedEarly ? null : new SupersonicPlacement());
    }
}

public static class SupersonicEvents
{
    public static event Action onRewardedVideoInitSuccessEvent;
    public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<bool> onVideoAvailabilityChangedEvent;
    public static event Action onVideoStartEvent;
    public static event Action onVideoEndEvent;

    // Handlers of destroyed behaviours (e.g. a scene torn down by UnityHost.Engine.Reset) are skipped.
    static IEnumerable<T> Live<T>(T d) where T : Delegate
    {
        if (d == null) yield break;
        foreach (Delegate h in d.GetInvocationList())
            if (!(h.Target is UnityEngine.Object o) || o) yield return (T)h;
    }

    internal static void RaiseInit()
    {
        foreach (Action h in Live(onRewardedVideoInitSuccessEvent)) h();
        foreach (Action<bool> h in Live(onVideoAvailabilityChangedEvent)) h(true);
    }

    internal static void RaiseWatched(SupersonicPlacement placement)
    {
        foreach (Action h in Live(onRewardedVideoAdOpenedEvent)) h();
        foreach (Action h in Live(onVideoStartEvent)) h();
        foreach (Action h in Live(onVideoEndEvent)) h();
        if (placement != null)
            foreach (Action<SupersonicPlacement> h in Live(onRewardedVideoAdRewardedEvent)) h(placement);
        foreach (Action h in Live(onRewardedVideoAdClosedEvent)) h();
    }
}

// The reward's placement; nothing reads its details.
public class SupersonicPlacement { }

public class SupersonicError
{
    readonly int code;
    readonly string description;
    public int getCode() => code;
    public string getDescription() => description;
}

namespace UnityHost
{
    // The user closing a rewarded video before its end: false unless a test sets it.
    public static class RewardedVideo
    {
        public static bool ClosedEarly;
    }
}
