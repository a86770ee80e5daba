using UnityEngine;

/// <summary>
/// Rewarded video ads, watched for VIP time. The ad networks (AdNetworks) are outside services that
/// are not part of this build, so no video is ever ready to show.
/// </summary>
public class AdsObject : MonoBehaviour {
	public bool IsAnyVideoAvailable() {
		return false;
	}
}
