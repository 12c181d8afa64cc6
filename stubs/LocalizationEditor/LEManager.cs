// Stand-in for the LocalizationEditor plug-in (LEManager, LELocalize): language sets are JSON objects of
// "key": "value" pairs in StreamingAssets/Languages/<code>.txt (trailing commas allowed, as the game writes them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

namespace LocalizationEditor
{
	public static class LEManager
	{
		static Dictionary<string, string> current;
		/// <summary>Code of the current set (e.g. "en-US"); writing it here does not reload (CurrentLocSet does).</summary>
		public static string _locSet = "en-US";
		/// <summary>Raised after the current set changed; LELocalize refreshes on it.</summary>
		public static event Action LanguageChanged;

		/// <summary>Setting it switches to Languages/&lt;code&gt;.txt, loaded on the next Get.</summary>
		public static string CurrentLocSet
		{
			get => _locSet;
			set { _locSet = value; current = null; LanguageChanged?.Invoke(); }
		}

		public static string LanguagePath(string code) => Application.streamingAssetsPath + "/Languages/" + code + ".txt";

		/// <summary>The current set's value for key, or the key itself when the set has none.</summary>
		public static string Get(string key)
		{
			if (key == null) return null;
			return Current().TryGetValue(key, out var v) ? v : key;
		}

		/// <summary>Replaces the current set with the file's pairs; throws when the file is missing or not valid.</summary>
		public static void getDictionary(string path) { current = Read(path); LanguageChanged?.Invoke(); }

		/// <summary>Adds the file's pairs to the current set (overriding equal keys).</summary>
		public static void addDictionary(string path)
		{
			var cur = Current();
			foreach (var kv in Read(path)) cur[kv.Key] = kv.Value;
		}

		/// <summary>Display name of a language code, the code itself when unknown.</summary>
		public static string returnLangName(string code)
		{
			switch (code?.Length >= 2 ? code.Substring(0, 2).ToLowerInvariant() : code)
			{
				case "en": return "English";
				case "pl": return "Polski";
				case "de": return "Deutsch";
				case "fr": return "Français";
				case "es": return "Español";
				case "pt": return "Português";
				case "ru": return "Русский";
				default: return code;
			}
		}

		static Dictionary<string, string> Current()
		{
			if (current != null) return current;
			current = new Dictionary<string, string>();
			var path = LanguagePath(_locSet);
			try { if (File.Exists(path)) current = Read(path); }
			catch (Exception e) { Debug.LogError("LEManager: cannot read " + path + ": " + e.Message); }
			return current;
		}

		static Dictionary<string, string> Read(string path)
		{
			var opts = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
			using var doc = JsonDocument.Parse(File.ReadAllText(path), opts);
			var d = new Dictionary<string, string>();
			foreach (var p in doc.RootElement.EnumerateObject())
				d[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
			return d;
		}
	}

	/// <summary>Sets its Text from localized_string_key when enabled, started, and when the language changes.</summary>
	public class LELocalize : MonoBehaviour
	{
		public string localized_string_key;

		void OnEnable() { LEManager.LanguageChanged += Refresh; Refresh(); }
		void Start() { Refresh(); }
		void OnDisable() { LEManager.LanguageChanged -= Refresh; }
		void OnDestroy() { LEManager.LanguageChanged -= Refresh; }

		public void Refresh()
		{
			if (this == null) { LEManager.LanguageChanged -= Refresh; return; }
			if (string.IsNullOrEmpty(localized_string_key)) return;
			var text = GetComponent<Text>();
			if (text != null) text.text = LEManager.Get(localized_string_key);
		}
	}
}
