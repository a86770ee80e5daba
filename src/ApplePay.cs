using UnityEngine;

/// <summary>
/// The iOS store counterpart of GooglePay. The menu only holds a reference to it; no iOS store
/// is reachable from this build.
/// </summary>
public class ApplePay : MonoBehaviour {
}
