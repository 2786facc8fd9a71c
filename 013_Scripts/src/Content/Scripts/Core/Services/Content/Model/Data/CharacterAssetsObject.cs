/*
 * Asset created from the editor menu that lists character entries, each pairing addressable prefab
 * and sprite references with an integer category and a required player role id; ContentService
 * loads it in its CharacterAssets step and exposes it as CharacterAssetsObject.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using CyveVik.Core.Model.Common.EnumAttributes;

namespace CyveVik.Core.Services.Content.Model.Data
{
    [CreateAssetMenu(fileName = "CharacterAssets.asset", menuName = "telsaRo/CharacterAssets")]
    public class CharacterAssetsObject : ScriptableObject
    {
        public List<Item> _items;

        [System.Serializable]
        public class Item
        {
            public AssetReference _prefabReference;
            public AssetReference _spriteReference;
            public int _category;
            [PlayerRole.PlayerRoleEnum]
            public int _requiredPlayerRoleId;
        }
    }
}
