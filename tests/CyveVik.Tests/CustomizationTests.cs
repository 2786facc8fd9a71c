/*
 * A single end-to-end test of the characters customization module. It builds the module's three
 * prefabs by hand and fills their private serialized fields by reflection. Assets.Loader routes
 * the module's addressable loads to those prefabs, and the module then loads and instantiates the
 * female preset over engine frames. SetView is checked against the instance: which clothing LOD
 * objects are active, one blendshape weight, and the hair and body material colours. Assets.Loader
 * is a shared static, so Dispose puts back the loader captured at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CyveVik.App.Modules.CharactersCustomization;
using CyveVik.App.Modules.CharactersCustomization.Controllers;
using CyveVik.App.Modules.CharactersCustomization.Entities;
using CyveVik.App.Modules.CharactersCustomization.Models;
using CyveVik.App.Modules.CharactersCustomization.Models.Data;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class CustomizationTests : IDisposable
    {
        /// <summary>
        /// Captured when xUnit constructs the class, before the test replaces the loader.
        /// </summary>
        private readonly Func<string, Type, object> _loader = Assets.Loader;

        public CustomizationTests() => Engine.Reset();

        public void Dispose() => Assets.Loader = _loader;

        [Fact]
        public void ModuleDressesItsPresetFromCustomizationData()
        {
            // The module's addressable prefabs, as the project holds them: colours, shared materials, the female preset.
            var colors = Prefab<CharacterColorData>("ColorData");
            // CharacterColor is a nonpublic nested type, so the haircut colour array is built by
            // reflection. Only index 1 gets an EndColor, which matches HaircutColorIndex = 1 in
            // the view below.
            Type colorType = typeof(CharacterColorData).GetNestedType("CharacterColor", BindingFlags.NonPublic);
            Array haircutColors = Array.CreateInstance(colorType, 2);
            for (var i = 0; i < 2; i++)
            {
                haircutColors.SetValue(Activator.CreateInstance(colorType), i);
            }
            colorType.GetField("EndColor").SetValue(haircutColors.GetValue(1), Color.red);
            Set(colors, "_haircutColors", haircutColors);
            // Writes EndColor on the body colour object the data already holds. This is the colour
            // later asserted on the body renderer's material.
            colorType.GetField("EndColor").SetValue(Get(colors, "_bodyColor"), new Color(0.8f, 0.6f, 0.4f, 1f));

            var materials = Prefab<CharactersSharedMaterialsData>("SharedMaterialsData");
            Set(materials, "_haircutMaterials", new[] { new Material() });
            Set(materials, "_bodyMaterials", new[] { new Material() });
            Set(materials, "_headMaterials", new[] { new Material() });
            Set(materials, "_gradationDepth", 1);

            var preset = Prefab<CharacterPresetEntity>("FemalePreset");
            // Each Clothes entry is a child of the preset with one _lod0 child. The final
            // assertions read that child's activeSelf.
            Set(preset.GetComponent<ClothesController>(), "_haircuts", new[] { Clothes(preset, "HairRegular1", BaseCustomizationEntity.Part.Haircut), Clothes(preset, "HairRegular2", BaseCustomizationEntity.Part.Haircut) });
            Set(preset.GetComponent<ClothesController>(), "_tors", new[] { Clothes(preset, "Blouse01", BaseCustomizationEntity.Part.Tors) });
            Set(preset.GetComponent<ClothesController>(), "_suits", new[] { Clothes(preset, "Dress01", BaseCustomizationEntity.Part.Suit) });
            // Body and Hair give the controllers renderers to act on. The one SkinnedMeshRenderer
            // serves both the blendshapes and the body colour.
            var body = new GameObject("Body");
            body.transform.SetParent(preset.transform, false);
            body.AddComponent<SkinnedMeshRenderer>();
            var hair = new GameObject("Hair");
            hair.transform.SetParent(preset.transform, false);
            hair.AddComponent<MeshRenderer>();
            Set(preset.GetComponent<FeatureBlendshapesController>(), "_skinnedMeshes", new[] { body.GetComponent<SkinnedMeshRenderer>() });
            Set(preset.GetComponent<ColorsController>(), "_bodyRenderers", new Renderer[] { body.GetComponent<SkinnedMeshRenderer>() });
            Set(preset.GetComponent<ColorsController>(), "_haircutRenderers", new Renderer[] { hair.GetComponent<MeshRenderer>() });

            var assets = new Dictionary<string, GameObject> { ["ColorData"] = colors.gameObject, ["SharedMaterialsData"] = materials.gameObject, ["FemalePreset"] = preset.gameObject };
            // Every key returns its prepared object, whatever type is requested. A key missing
            // from the dictionary throws KeyNotFoundException.
            Assets.Loader = (key, type) => assets[key];

            // The module as a scene holds it, with the keys of its prefabs.
            var module = new GameObject("CharactersCustomizationModule").AddComponent<CharactersCustomizationModule>();
            Set(module, "_colorData", new AssetReference("ColorData"));
            Set(module, "_sharedMaterialsData", new AssetReference("SharedMaterialsData"));
            Set(module, "_femaleCharacterPreset", new AssetReference("FemalePreset"));
            CustomizedCharactersModel.LoadData();
            CharacterPresetEntity character = null;
            module.GetFemalePresetInstance(instance => character = instance);
            // Waits up to 300 frames for two asynchronous results: the instance and the shared
            // materials data. If they never arrive, the loop ends and NotNull fails instead of
            // hanging.
            for (var frame = 0; frame < 300 && (character == null || CustomizedCharactersModel.CharactersSharedMaterialsData == null); frame++)
            {
                Engine.Frame();
            }

            Assert.NotNull(character);
            // The prefab was held inactive, so the instance is activated before SetView.
            character.gameObject.SetActive(true);
            character.SetView(new CustomizationData
            {
                HaircutId = "HairRegular2",
                TorsId = "Blouse01",
                SuitId = "Dress01",
                UseTorsInsteadSuit = true,
                BlendshapesValues = new List<float> { 0f, 55f },
                HaircutColorIndex = 1,
            });

            // Results follow the order of the ids. Only the chosen haircut is active. Because
            // UseTorsInsteadSuit is set, the top is shown instead of the dress.
            Assert.Equal(new[] { false, true, true, false }, new[] { "HairRegular1", "HairRegular2", "Blouse01", "Dress01" }
                .Select(id => character.transform.Find(id + "/" + id + "_lod0").gameObject.activeSelf));
            // BlendshapesValues[1] is 55, so blendshape 1 carries weight 55.
            Assert.Equal(55f, character.GetComponentInChildren<SkinnedMeshRenderer>().GetBlendShapeWeight(1));
            Assert.Equal(Color.red, character.transform.Find("Hair").GetComponent<MeshRenderer>().sharedMaterial.color);
            Assert.Equal(new Color(0.8f, 0.6f, 0.4f, 1f), character.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.color);

            // The customization shown again: its data, loaded before, is reported loaded at once.
            var loadedAgain = false;
            Action handler = () => loadedAgain = true;
            CustomizedCharactersModel.OnDataLoaded += handler;
            CustomizedCharactersModel.LoadData();
            // The handler is removed right after the call. loadedAgain can only be true if
            // OnDataLoaded fired inside LoadData itself.
            CustomizedCharactersModel.OnDataLoaded -= handler;
            Assert.True(loadedAgain);
        }

        // A prefab: held inactive, it gets no messages until the module instantiates it.
        private static T Prefab<T>(string name) where T : Component
        {
            var prefab = new GameObject(name);
            prefab.SetActive(false);
            return prefab.AddComponent<T>();
        }

        private static BaseCustomizationEntity Clothes(CharacterPresetEntity preset, string id, BaseCustomizationEntity.Part part)
        {
            // Builds the shape that Find("id/id_lod0") expects: an entity under the preset named
            // by its id, with one LOD child. The id, part and LOD list are written into private
            // fields.
            var entity = new GameObject(id);
            entity.transform.SetParent(preset.transform, false);
            var lod = new GameObject(id + "_lod0");
            lod.transform.SetParent(entity.transform, false);
            var clothes = entity.AddComponent<BaseCustomizationEntity>();
            Set(clothes, "_uniqueId", id);
            Set(clothes, "_currentPart", part);
            Set(clothes, "_lodObjects", new[] { lod });
            return clothes;
        }

        /// <summary>
        /// Get and Set find only nonpublic instance fields on the runtime type. GetField returns
        /// null for a name it cannot find, so a renamed field ends in a NullReferenceException.
        /// </summary>
        private static object Get(object target, string field) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        private static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
