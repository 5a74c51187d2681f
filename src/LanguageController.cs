/*
 * Holds a fixed table of text keys, each with a Russian entry at index 0 and an English one at
 * index 1, and GetString returns the entry that matches the device's system language.
 */
using UnityEngine;

public class LanguageController : MonoBehaviour
{
	public class Trans
	{
		public string code;
		public string[] val;

		public Trans (string code, string[] val)
		{
			this.code = code;
			this.val = val;
		}
	}

	public static Trans[] translations = {
		new Trans (
			"unity_failed",
			new []{
				"Не удалось загрузить видео. Проверьте соединение с интернетом",
				"Failed to load the video. Check internet connection"
			}
		),
		new Trans (
			"share",
			new []{
				"Мой рекорд: ",
				"My score: "
			}
		),
		new Trans (
			"app_name",
			new []{
				" в приложении  ",
				" in app  "
			}
		),
		new Trans (
			"tutor1",
			new []{
				"Проведи по экрану вверх",
				"Swipe up"
			}
		),
		new Trans (
			"video",
			new []{
				"Открыть новое оружие за просмотр рекламы?",
				"Open a case for viewing ads?"
			}
		),
		new Trans (
			"yes",
			new []{
				"Да",
				"Yes"
			}
		),
		new Trans (
			"no",
			new []{
				"Нет",
				"No"
			}
		)
	};

	public static string GetString (string s)
	{
		// Searches the keys one by one; Russian systems get index 0 and all others index 1.
		for (int i = 0; i < translations.Length; i++) {
			if (translations [i].code == s) {
				if (Application.systemLanguage == SystemLanguage.Russian) {
					return translations [i].val [0];
				} else {
					return translations [i].val [1];
				}
			}
		}
		// An unknown key is returned unchanged, so it appears as raw text.
		return s;
	}
}
