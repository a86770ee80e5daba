/*
 * Holds one country's code, name and three-letter code as a plain value set by its constructor.
 */
using UnityEngine;

public struct NationData {
	public string countryCode;
	public string countryName;
	public string country3Letter;

	public NationData (string countryCode, string countryName, string country3Letter) {
		this.countryCode = countryCode;
		this.countryName = countryName;
		this.country3Letter = country3Letter;
	}
}
