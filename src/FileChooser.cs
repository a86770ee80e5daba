using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// File dialog. setup lists the files of the folder typed in pathInputField (the working folder
/// when empty) whose extension is in the filter, e.g. "png|jpg"; clicking a file hands its full
/// path to callbackYes. Refresh lists again after another folder is typed.
/// </summary>
public class FileChooser : MonoBehaviour {
	public enum OPENSAVE { OPEN, SAVE }

	public InputField pathInputField;
	public Transform filesArea;
	public Action<string> callbackYes;
	public Action callbackNo;
	string[] extensions = new string[0];

	public void setup(OPENSAVE mode, string filter) {
		extensions = filter.ToLower().Split('|');
		gameObject.SetActive(true);
		if (pathInputField.text == string.Empty) pathInputField.text = Directory.GetCurrentDirectory();
		Refresh();
	}

	public void Refresh() {
		for (int i = filesArea.childCount - 1; i >= 0; i--) {
			Destroy(filesArea.GetChild(i).gameObject);
		}
		if (!Directory.Exists(pathInputField.text)) return;
		string[] files = Directory.GetFiles(pathInputField.text);
		Array.Sort(files);
		foreach (string file in files) {
			if (Array.IndexOf(extensions, Path.GetExtension(file).TrimStart('.').ToLower()) < 0) continue;
			GameObject item = new GameObject("File");
			item.transform.SetParent(filesArea);
			item.AddComponent<Text>().text = Path.GetFileName(file);
		}
	}

	public void FileClick(Text file) {
		callbackYes(Path.Combine(pathInputField.text, file.text));
	}

	public void CancelClick() {
		callbackNo();
	}
}
