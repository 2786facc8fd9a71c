/*
 * A gaze trigger exposes a cursor texture and the shape of its view, collects extra conditions as
 * delegates that AreConditionsRespected checks, and is processed with a flag telling whether a
 * click happened.
 */
using System;
using UnityEngine;
using CyveVik.App.Model.GazeTrigger.Enumerations;

namespace CyveVik.App.Model.GazeTrigger.Interfaces
{
    public interface IGazeTrigger
    {
        Texture2D CursorTexture { get; }
        GazeTriggerViewKind ViewKind { get; }
        float ViewSize { get; }
        float ViewOffset { get; }
        bool IsNonRay { get; }

        void AddCondition(Func<bool> condition);
        bool AreConditionsRespected();
        void Process(bool wasClick);
    }
}
