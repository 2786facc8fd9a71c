using System;
using UnityEngine.AddressableAssets;

namespace PrinoNo.AddressablesLib.Model.Data
{
    /// <summary>
    /// One material asset applied to every renderer in the base list.
    /// </summary>
    [Serializable]
    public class SingleMaterialReferenceData : BaseMaterialReferenceData
    {
        public AssetReference _materialReference;
    }
}
