/*
 * Sets up Leanplum notifications and purchase tracking, then drives the rain's particle emission
 * rate from a Leanplum variable capped at maxRate.
 */
using UnityEngine;
using LeanplumSDK;

public class RainController : MonoBehaviour {
	private const int maxRate = 50000;
	private Var<int> rainEmissionRate;
	private ParticleSystem rainSystem;
	
	private void Awake() {
		Leanplum.SetGcmSenderId (Leanplum.LeanplumGcmSenderId);
		Leanplum.RegisterForIOSRemoteNotifications();
		Leanplum.TrackIOSInAppPurchases ();
	}	
    // Use this for initialization
    private void Start () {
		Application.runInBackground=true;
        rainSystem = GetComponent<ParticleSystem>();
		rainEmissionRate = Var.Define("rainEmissionRate", 2000);
		
		// The handler applies values that arrive later, and the line after it applies the current
		// value. For example, a value of 80000 becomes 50000.
		rainEmissionRate.ValueChanged += () => {
			rainSystem.emissionRate = rainEmissionRate.Value<maxRate?rainEmissionRate.Value:maxRate;
		};
		
		rainSystem.emissionRate = rainEmissionRate.Value<maxRate?rainEmissionRate.Value:maxRate;
	}
}
