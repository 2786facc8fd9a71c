/*
 * Holds per-renderer material sets. Each entry keeps a renderer, its original shared materials and
 * one material array per paint level. PaintingUtil.InitFor builds these entries, and SwitchTo and
 * RestoreOrigin apply them. The constructor stores the arrays and list as given, without copying
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyveVik.Activities.Modules.Skirmish.Model.Data
{
    public class PaintingData
    {
        public readonly List<PaintingRendererData> PaintingRenderers = new List<PaintingRendererData>();

        public void Add(Renderer renderer, Material[] origin, List<Material[]> paintedArrays)
        {
            PaintingRenderers.Add(new PaintingRendererData(renderer, origin, paintedArrays));
        }

        public class PaintingRendererData
        {
            public Renderer Renderer { get; }
            public Material[] Origin { get; }
            public List<Material[]> PaintedArrays { get; }

            public PaintingRendererData(Renderer renderer, Material[] origin, List<Material[]> paintedArrays)
            {
                Renderer = renderer;
                Origin = origin;
                PaintedArrays = paintedArrays;
            }
        }
    }
}
