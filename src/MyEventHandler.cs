/*
 * Receives callbacks from the Android plugin and forwards each one to game code. Sign-in outcomes
 * refresh SocialConnect when it exists. Saved snapshot or state bytes go to CloudManager.
 * Interstitial events go to Interstial. App-of-the-day readiness goes to a scene button.
 */
using UnityEngine;
using AndroidPlugin;
using System;

public class MyEventHandler : AndroidPlugin.EventHandler {
	
	public MyEventHandler() {
	}
	
	public override void Zalrivia_AppOfTheDayReady(String key) {
		// The button is looked up by name on every call, so if it is absent from the current scene
		// the key is dropped.
		GameObject o = GameObject.Find("NGUIButtonAppOfTheDayAndroid");
		if (o != null) {
			o.GetComponent<AppOfTheDay>().AppOfTheDayReady(key);
		}	
	}
	
	public override void GameServices_onSignInSucceeded () {
		if (SocialConnect.Instance != null) {
			SocialConnect.Instance.refresh();
		}
		// Only a successful sign-in also requests app state slot 0. The failed and cancelled
		// handlers just refresh.
		AndroidPlugin.GameServices.AppState.load(0);
		
	}
	
	public override void GameServices_onSignInFailed () {
		if (SocialConnect.Instance != null) {
			SocialConnect.Instance.refresh();
		}
	}

	public override void GameServices_onSignInCanceled () {
		if (SocialConnect.Instance != null) {
			SocialConnect.Instance.refresh();
		}
	}
	
	public override void GameServices_onSnapshotLoaded (byte[] data) {
		Debug.Log("IceCream: GameServices_onSnapshotLoaded");
		CloudManager.Instance.snapshotLoaded(data);
	}
	
    public override void GameServices_onStateLoaded (int statusCode, int stateKey, byte[] data) {
        // The status code and state key are ignored, so state data reaches the same snapshotLoaded
        // entry as a snapshot.
        CloudManager.Instance.snapshotLoaded(data);
    }
	
	/// <summary>
	/// The index is ignored in both interstitial handlers.
	/// </summary>
	public override void Adskit_onInterstitialAdClosed(int index) {
		Interstial.NotifyClosed();
	}
	
	public override void Adskit_onInterstitialAdLoaded(int index) {
		Interstial.NotifyLoaded();
	}

	
}
