// Stand-in for the attributes of Unity's editor and serializer: markers, read only by the stand-in's serializer.
using System;

namespace UnityEngine {
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute { }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public abstract class PropertyAttribute : Attribute { }

  /// <summary>
  /// These constructors drop their arguments, unlike Unity, whose HeaderAttribute, RangeAttribute,
  /// SpaceAttribute and TooltipAttribute keep them in public fields (header, min and max, height,
  /// tooltip).
  /// </summary>
  public class HeaderAttribute : PropertyAttribute {
    public HeaderAttribute(string header) { }
  }

  public sealed class RangeAttribute : PropertyAttribute {
    public RangeAttribute(float min, float max) { }
  }

  public class SpaceAttribute : PropertyAttribute {
    public SpaceAttribute() { }

    public SpaceAttribute(float height) { }
  }

  public class TooltipAttribute : PropertyAttribute {
    public TooltipAttribute(string tooltip) { }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class AddComponentMenu : Attribute {
    public AddComponentMenu(string menuName) { }

    public AddComponentMenu(string menuName, int order) { }
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class CreateAssetMenuAttribute : Attribute {
    public string fileName { get; set; }
    public string menuName { get; set; }
    public int order { get; set; }
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute {
    public Type m_Type0;
    public Type m_Type1;

    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;

    public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) =>
      m_Type1 = requiredComponent2;
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class DisallowMultipleComponent : Attribute { }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.Serialization {
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public class FormerlySerializedAsAttribute : Attribute {
    public FormerlySerializedAsAttribute(string oldName) { }
  }
}
