/*
 * List of character entries, each with Addressables references to a prefab and a sprite, an
 * integer category and a required player role id. ContentService loads it as the CharacterAssets
 * step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using CyveVik.Core.Model.Users.EnumAttributes;

namespace CyveVik.App.Services.Content.Model.Data {
	[CreateAssetMenu(fileName = "CharacterAssets.asset", menuName = "zMEET/CharacterAssets")]
	public class CharacterAssetsObject : ScriptableObject {
		public List<Item> _items;

		[Serializable]
		public class Item {
			public AssetReference _prefabReference;
			public AssetReference _spriteReference;
			public int _category;
			[PlayerRoleEnum] public int _requiredPlayerRoleId;
		}
	}
}
