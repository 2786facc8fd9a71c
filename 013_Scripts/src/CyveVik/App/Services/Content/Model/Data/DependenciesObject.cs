/*
 * Three text assets that list Addressables keys one per line, for the characters, preparing and
 * game dependency steps.
 */
using UnityEngine;

namespace CyveVik.App.Services.Content.Model.Data {
	[CreateAssetMenu(fileName = "6XxYy_Dependencies.asset", menuName = "zMEET/Dependencies")]
	public class DependenciesObject : ScriptableObject {
		public TextAsset _characters;
		public TextAsset _preparing;
		public TextAsset _game;
	}
}
