/*
 * Splits a text asset into keys, one per line, trimmed, with blank lines dropped. For example,
 * "a\r\n\nb" gives a and b.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyveVik.App.Services.Content.Model.Utils {
	public static class DependenciesUtil {
		public static List<string> GetKeys(this TextAsset textAsset) {
			return textAsset.text.Split('\n').Select(l => l.Trim()).Where(l => !string.IsNullOrEmpty(l)).ToList();
		}
	}
}
