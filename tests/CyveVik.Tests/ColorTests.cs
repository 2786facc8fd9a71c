/*
 * Round-trip tests for the shader material helpers. Each test writes HSV ranges, targets or
 * channel choices onto a fresh Material, then reads them back. Every slot gets a distinct value,
 * so a setter and getter that shared a property, or read the wrong one, would fail. xUnit runs the
 * constructor once per test, and the Engine.Reset call there means no state carries between facts.
 */
using PrinoNo.ShadersLib.Legacy.ColorSpace.Utils;
using PrinoNo.ShadersLib.Legacy.Common.Data;
using PrinoNo.ShadersLib.Legacy.Common.Enumerations;
using PrinoNo.ShadersLib.Legacy.Common.Utils;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace CyveVik.Tests
{
    public class ColorTests
    {
        public ColorTests() => Engine.Reset();

        /// <summary>
        /// The three components are compared as one array, so a failure prints the whole triple.
        /// The comparison is exact, with no float tolerance.
        /// </summary>
        private static void AssertHsv(float h, float s, float v, Hsv hsv)
        {
            Assert.Equal(new[] { h, s, v }, new[] { hsv.Hue, hsv.Saturation, hsv.Value });
        }

        [Fact]
        public void ColorSpace_KeepsMinAndMaxHsvAndBothChannelsApart()
        {
            var material = new Material();
            // Min is set from three floats and max from an Hsv value, so both setter forms are
            // exercised.
            ColorSpaceUtil.SetMinHsv(material, 0.1f, 0.2f, 0.3f);
            ColorSpaceUtil.SetMaxHsv(material, new Hsv(0.7f, 0.8f, 0.9f));
            // X and Y get different channels, so a getter that read the other axis would fail.
            ColorSpaceUtil.SetChannelX(material, HsvChannel.Value);
            ColorSpaceUtil.SetChannelY(material, HsvChannel.Saturation);

            AssertHsv(0.1f, 0.2f, 0.3f, ColorSpaceUtil.GetMinHsv(material));
            AssertHsv(0.7f, 0.8f, 0.9f, ColorSpaceUtil.GetMaxHsv(material));
            Assert.Equal(HsvChannel.Value, ColorSpaceUtil.GetChannelX(material));
            Assert.Equal(HsvChannel.Saturation, ColorSpaceUtil.GetChannelY(material));
        }

        [Fact]
        public void SexyShaders_KeepsTargetAndDeviationHsvApart()
        {
            var material = new Material();
            SexyShadersUtil.SetTargetHsv(material, new Hsv(0.5f, 0.6f, 0.7f));
            SexyShadersUtil.SetMaxDeviationFromTargetHsv(material, 0.05f, 0.1f, 0.15f);

            AssertHsv(0.5f, 0.6f, 0.7f, SexyShadersUtil.GetTargetHsv(material));
            AssertHsv(0.05f, 0.1f, 0.15f, SexyShadersUtil.GetMaxDeviationFromTargetHsv(material));
        }

        [Fact]
        public void SexyShaders_HsvTargetListsRoundTripThroughVectorArrayAndCount()
        {
            var material = new Material();
            SexyShadersUtil.SetHsvTargets(material, new[] { new Hsv(0.1f, 0.2f, 0.3f), new Hsv(0.4f, 0.5f, 0.6f) });
            // The second deviation is all zeros. Reading index 0 back shows the first entry keeps
            // its place.
            SexyShadersUtil.SetMaxDeviationsFromHsvTargets(material, new[] { new Hsv(0.01f, 0.02f, 0.03f), new Hsv(0f, 0f, 0f) });

            var targets = SexyShadersUtil.GetHsvTargets(material);
            Assert.Equal(2, targets.Count);
            AssertHsv(0.4f, 0.5f, 0.6f, targets[1]);
            AssertHsv(0.01f, 0.02f, 0.03f, SexyShadersUtil.GetMaxDeviationsFromHsvTargets(material)[0]);
        }
    }
}
