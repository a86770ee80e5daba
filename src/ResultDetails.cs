using UnityEngine;

/// <summary>
/// Sits on a result, record or fixture row; the row's details button passes it to
/// MenuHandler.GetMatchDetails. A matchID of 0 means there is no match behind the row.
/// </summary>
public class ResultDetails : MonoBehaviour {
	public int matchID;
}
