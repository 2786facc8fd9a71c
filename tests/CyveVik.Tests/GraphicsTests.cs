/*
 * Checks the meshes built by four procedural UI graphics: a disk, a ring, and a filled and an
 * outlined rectangle with rounded corners. Each nested subclass writes the protected serialized
 * fields and runs OnPopulateMesh into a fresh VertexHelper. Every graphic is 100 by 60 with its
 * centre at the origin, so positions span -50..50 by -30..30. Vertex colours are the field colour
 * times the graphic colour.
 */
using System.Collections.Generic;
using PrinoNo.UILib.Components.Graphics;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace CyveVik.Tests
{
    public class GraphicsTests
    {
        private static readonly Color InnerColor = new Color(1f, 0f, 0f, 1f);
        private static readonly Color MiddleColor = new Color(0f, 1f, 0f, 1f);
        private static readonly Color ExternalColor = new Color(0f, 0f, 1f, 1f);

        // Test subclasses set the serialized fields and build the mesh as Unity's canvas would.
        public class Disk : CircleDiskGraphic
        {
            /// <summary>
            /// centerX is a fraction of the width: 0.5 is the middle, and 0.25 puts the centre at x
            /// = -25.
            /// </summary>
            public Disk Set(int segments, float centerX = 0.5f) { _numSegments = segments; _centerX = centerX; _colorInner = InnerColor; _colorExternal = ExternalColor; return this; }
            public VertexHelper Build() { var vh = new VertexHelper(); OnPopulateMesh(vh); return vh; }
        }

        public class Ring : CircleRingGraphic
        {
            public Ring Set(int segments, float border) { _numSegments = segments; _border = border; _colorInner = InnerColor; _colorExternal = ExternalColor; return this; }
            public VertexHelper Build() { var vh = new VertexHelper(); OnPopulateMesh(vh); return vh; }
        }

        public class Solid : RectangleSolidGraphic
        {
            public Solid Set(int segments, params float[] radii) { _numSegments = segments; _radii = radii; _colorInner = InnerColor; _colorMiddle = MiddleColor; _colorExternal = ExternalColor; return this; }
            public VertexHelper Build() { var vh = new VertexHelper(); OnPopulateMesh(vh); return vh; }
        }

        public class Frame : RectangleFrameGraphic
        {
            public Frame Set(int segments, float border, params float[] radii) { _numSegments = segments; _border = border; _radii = radii; _colorInner = InnerColor; _colorExternal = ExternalColor; return this; }
            public VertexHelper Build() { var vh = new VertexHelper(); OnPopulateMesh(vh); return vh; }
        }

        // Graphic colour (white, alpha 0.2) times the inner / middle / external colours.
        private static readonly Color32 Red = new Color32(255, 0, 0, 51);
        private static readonly Color32 Green = new Color32(0, 255, 0, 51);
        private static readonly Color32 Blue = new Color32(0, 0, 255, 51);

        public GraphicsTests() => Engine.Reset();

        private static T Add<T>() where T : Graphic
        {
            var graphic = new GameObject("Graphic").AddComponent<T>();
            // A 100 by 60 size gives the half axes 50 and 30 used in the ellipse checks. Alpha 0.2
            // gives the 51 in the expected colours (0.2 × 255).
            graphic.rectTransform.sizeDelta = new Vector2(100f, 60f);
            graphic.color = new Color(1f, 1f, 1f, 0.2f);
            return graphic;
        }

        private static List<UIVertex> Vertices(VertexHelper vh, int vertices, int triangles)
        {
            // Counts are checked first, then each vertex is copied out by index.
            Assert.Equal(vertices, vh.currentVertCount);
            Assert.Equal(triangles * 3, vh.currentIndexCount);
            vh.GetUIVertexStream(new List<UIVertex>()); // every index names a vertex
            var list = new List<UIVertex>();
            for (var i = 0; i < vh.currentVertCount; i++)
            {
                var v = new UIVertex();
                vh.PopulateUIVertex(ref v, i);
                list.Add(v);
            }
            return list;
        }

        private static void At(float x, float y, UIVertex v, Color32 color)
        {
            // Positions are compared to 3 decimal places, colours exactly.
            Assert.Equal(x, v.position.x, 3);
            Assert.Equal(y, v.position.y, 3);
            Assert.Equal(color, v.color);
        }

        // Asserts the vertex lies on the ellipse of half axes (a, b) around (cx, cy).
        private static void OnEllipse(float cx, float cy, float a, float b, UIVertex v)
        {
            var dx = (v.position.x - cx) / a;
            var dy = (v.position.y - cy) / b;
            // A vertex is on the ellipse when (dx)² + (dy)² equals 1, to 3 decimals.
            Assert.Equal(1f, dx * dx + dy * dy, 3);
        }

        [Fact]
        public void Disk_CentreThenRimOnTheInscribedEllipseClockwiseOverAngleFill()
        {
            // Four segments over a 90-degree fill give five rim vertices plus the centre: 6
            // vertices and 4 triangles. Starting at 90 degrees, the rim goes clockwise from (50,
            // 0) to (0, -30), so every rim vertex has x ≥ 0 and y ≤ 0.
            var disk = Add<Disk>().Set(4);
            disk.AngleStart = 90f;
            disk.AngleFill = 90f;

            var v = Vertices(disk.Build(), 6, 4);

            At(0f, 0f, v[0], Red);
            At(50f, 0f, v[1], Blue);
            At(0f, -30f, v[5], Blue);
            for (var i = 1; i < v.Count; i++)
            {
                OnEllipse(0f, 0f, 50f, 30f, v[i]);
                Assert.Equal(Blue, v[i].color);
                Assert.True(v[i].position.x >= -0.001f && v[i].position.y <= 0.001f);
            }
        }

        [Fact]
        public void Disk_OffCentreRimReachesEachEdgeOfTheRect()
        {
            // The centre moves to (-25, 0), yet the rim still touches the top, right, bottom and
            // left edges. It reaches 75 to the right and 25 to the left, rather than tracing one
            // ellipse around the centre.
            var v = Vertices(Add<Disk>().Set(4, 0.25f).Build(), 6, 4);

            At(-25f, 0f, v[0], Red);
            At(-25f, 30f, v[1], Blue);
            At(50f, 0f, v[2], Blue);
            At(-25f, -30f, v[3], Blue);
            At(-50f, 0f, v[4], Blue);
        }

        [Fact]
        public void Ring_PairsOuterRimAndInnerRimInsetByBorder()
        {
            // Eight segments give nine pairs: 18 vertices and two triangles per segment. Even
            // indices are the outer rim (half axes 50 and 30, external colour). Odd indices are
            // the inner rim inset by the border of 10 (half axes 40 and 20, inner colour). The
            // first pair sits at the top.
            var v = Vertices(Add<Ring>().Set(8, 10f).Build(), 18, 16);

            for (var i = 0; i < v.Count; i += 2)
            {
                OnEllipse(0f, 0f, 50f, 30f, v[i]);
                OnEllipse(0f, 0f, 40f, 20f, v[i + 1]);
                Assert.Equal(Blue, v[i].color);
                Assert.Equal(Red, v[i + 1].color);
            }
            At(0f, 30f, v[0], Blue);
            At(0f, 20f, v[1], Red);
        }

        [Fact]
        public void RectangleSolid_RoundsCornersWithRadiusAndKeepsSharpOnes()
        {
            // Corners: 0 bottom-left, 1 top-left, 2 top-right, 3 bottom-right; 20 triangles in all.
            var v = Vertices(Add<Solid>().Set(20, 10f, 0f, 1000f, 0f).Build(), 19, 20);

            // Radii 10, 0, 1000, 0 are used. The bottom-left arc centre is (-40, -20), a green
            // middle vertex, with seven arc vertices v[2] to v[8] on a circle of radius 10. Each
            // sharp corner is one vertex. The 1000 radius at top-right is cut down to the half
            // height of 30, so its arc centre is (20, 0) and its arc runs from (20, 30) to (50,
            // 0). That makes 1 + 8 + 1 + 8 + 1 = 19 vertices.
            At(0f, 0f, v[0], Red);
            At(-40f, -20f, v[1], Green);
            At(-40f, -30f, v[2], Blue);
            At(-50f, -20f, v[8], Blue);
            At(-50f, 30f, v[9], Blue);
            At(20f, 0f, v[10], Green);
            At(20f, 30f, v[11], Blue);
            At(50f, 0f, v[17], Blue);
            At(50f, -30f, v[18], Blue);
            for (var i = 2; i <= 8; i++)
            {
                OnEllipse(-40f, -20f, 10f, 10f, v[i]);
            }
        }

        [Fact]
        public void RectangleFrame_InsetsInnerEdgeByBorderAtRoundAndSharpCorners()
        {
            var v = Vertices(Add<Frame>().Set(16, 4f, 10f, 0f, 10f, 0f).Build(), 24, 24);

            // With radii 10, 0, 10, 0 and border 4, rounded corners pair an outer arc of radius 10
            // (blue) with an inner arc of radius 6 (red) around (-40, -20). At a sharp corner, the
            // inner vertex is inset by 4 on both axes: (-46, 26) for the corner (-50, 30), and
            // (46, -26) for (50, -30).
            for (var i = 0; i < 10; i += 2)
            {
                OnEllipse(-40f, -20f, 10f, 10f, v[i]);
                OnEllipse(-40f, -20f, 6f, 6f, v[i + 1]);
                Assert.Equal(Blue, v[i].color);
                Assert.Equal(Red, v[i + 1].color);
            }
            At(-40f, -30f, v[0], Blue);
            At(-50f, -20f, v[8], Blue);
            At(-46f, 26f, v[10], Red);
            At(-50f, 30f, v[11], Blue);
            At(40f, 30f, v[12], Blue);
            At(46f, -26f, v[22], Red);
            At(50f, -30f, v[23], Blue);
        }
    }
}
