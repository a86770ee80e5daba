using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pick-one dialog for the advanced search filters. Setup lists the choices of one filter under
/// itemsArea; clicking an item hands its text to callbackYes, and the search reads it back by
/// comparing with these arrays.
/// </summary>
public class AdvSearchDialog : MonoBehaviour {
	public string[] positions = new string[] { "Forward", "Defender" };
	public string[] haveBeenOnline = new string[] { "Last week", "Last month", "Last year" };
	public string[] teamLocation = new string[] { StaticData.LocationToString(0), StaticData.LocationToString(1), StaticData.LocationToString(2) };
	public Transform itemsArea;
	public Action<string> callbackYes;
	public Action callbackNo;

	public void Setup(AdvSearchType advSearchType) {
		gameObject.SetActive(true);
		for (int i = itemsArea.childCount - 1; i >= 0; i--) {
			Destroy(itemsArea.GetChild(i).gameObject);
		}
		string[] items = positions;
		if (advSearchType == AdvSearchType.Nationality) {
			items = new string[StaticData.nations.Count];
			for (int i = 0; i < items.Length; i++) items[i] = StaticData.nations[i].countryName;
			Array.Sort(items);
		}
		if (advSearchType == AdvSearchType.HaveBeenOnline) items = haveBeenOnline;
		if (advSearchType == AdvSearchType.TeamLocation) items = teamLocation;
		for (int i = 0; i < items.Length; i++) {
			GameObject item = new GameObject("Item" + i);
			item.transform.SetParent(itemsArea);
			item.AddComponent<Text>().text = items[i];
		}
	}

	public void ItemClick(Text item) {
		callbackYes(item.text);
	}

	public void CancelClick() {
		callbackNo();
	}
}
