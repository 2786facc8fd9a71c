/*
 * Base for material entries, holding the MeshRenderers that receive the loaded materials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PrinoNo.AddressablesLib.Model.Data
{
    [Serializable]
    public abstract class BaseMaterialReferenceData
    {
        public List<MeshRenderer> _meshRenderers = new List<MeshRenderer>();
    }
}
