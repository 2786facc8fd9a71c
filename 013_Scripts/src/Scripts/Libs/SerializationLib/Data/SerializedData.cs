/*
 * Turns concrete SerializedData subclasses into nested object arrays by reflection and back. The
 * static constructor scans this assembly once, gives each concrete subclass an id by its position
 * in name order, and caches its public FirestoreProperty instance properties sorted by name.
 * Serialize fills one slot per cached property in that order, recursing into nested SerializedData
 * and arrays or lists of it, and Deserialize reads slots back by the same index. The static
 * Serialize prefixes the type id so the static Deserialize can recreate the class, while
 * SerializeBytes packs only the payload with Photon's Protocol16. Both ends need identical type
 * and property names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using Firebase.Firestore;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Libs.SerializationLib.Data
{
    [FirestoreData]
    public abstract class SerializedData
    {
        /// <summary>
        /// Per-type cache holding the property handlers in slot order; filled once in
        /// InitSerializedTypes and only read afterwards.
        /// </summary>
        private class SerializedTypeContainer
        {
            public PropertyContainer[] PropertyContainers { get; set; }
        }
        
        /// <summary>
        /// Precomputed handling for one property: IsSerializedData selects the nested path, the two
        /// collection flags the element-wise path, and otherwise the raw value is copied.
        /// CollectionType is set only when the elements derive from SerializedData.
        /// </summary>
        private class PropertyContainer
        {
            public PropertyInfo PropertyInfo { get; set; }
            public Type Type { get; set; }
            public Type CollectionType { get; set; }
            public bool IsSerializedData { get; set; }
            public bool IsArrayOfSerializedData { get; set; }
            public bool IsListOfSerializedData { get; set; }
        }
        
        private static readonly Type SerializedBaseType = typeof(SerializedData);
        private static readonly Type ListInterfaceType = typeof(IList);
        /// <summary>
        /// Properties are picked by Firestore's own attribute, so marking a property for Firestore
        /// also gives it a slot here.
        /// </summary>
        private static readonly Type SerializedPropertyAttributeType = typeof(FirestorePropertyAttribute);
        
        private static readonly Protocol16 Protocol = new Protocol16();
        
        /// <summary>
        /// Ids are indexes into the name-sorted type list, so adding or renaming a subclass can
        /// shift ids: with Alpha, Beta, Gamma at 0, 1, 2, adding Beta2 moves Gamma to 3.
        /// </summary>
        private static readonly Dictionary<int, Type> TypeByTypeId = new Dictionary<int, Type>();
        private static readonly Dictionary<Type, int> TypeIdByType = new Dictionary<Type, int>();
        
        private static readonly Dictionary<Type, SerializedTypeContainer> SerializedTypeContainerByType
            = new Dictionary<Type, SerializedTypeContainer>();
        
        /// <summary>
        /// Produces [typeId, payload]; the id comes from the runtime type, not T, so a subclass
        /// passed as its base still carries its own id.
        /// </summary>
        public static object[] Serialize<T>(T data) where T : SerializedData =>
            new object[] {GetTypeId(data.GetType()), data.Serialize()};

        public static SerializedData Deserialize(object obj)
        {
            // Only a two-element array with an int id and an object[] payload is accepted; any
            // other shape returns null, as does an id for which GetType yields no Type.
            if (obj is object[] arr && arr.Length == 2 && arr[0] is int objTypeId && arr[1] is object[] objs)
            {
                var serializedData = GetType(objTypeId) is Type type ? Activator.CreateInstance(type) as SerializedData : null;
                serializedData?.Deserialize(objs);
                return serializedData;
            }
            
            return null;
        }
        
        /// <summary>
        /// The static constructor runs before the first instance is created or any static member is
        /// used, so the type and property caches are filled before Serialize or Deserialize reads
        /// them.
        /// </summary>
        static SerializedData() => InitSerializedTypes();

        /// <summary>
        /// Packs only the property payload, without a type id, so the reader must already hold an
        /// instance of the same concrete type and call DeserializeBytes on it.
        /// </summary>
        public virtual byte[] SerializeBytes() => Protocol.Serialize(Serialize());
        /// <summary>
        /// The decoded value is expected to be the object[] built by Serialize; the cast yields
        /// null for any other shape.
        /// </summary>
        public virtual void DeserializeBytes(byte[] data) => Deserialize(Protocol.Deserialize(data) as object[]);

        protected virtual object[] Serialize()
        {
            // Throws KeyNotFoundException for a subclass outside this assembly, since only
            // SerializedBaseType.Assembly is scanned.
            var container = SerializedTypeContainerByType[GetType()];
            int len = container.PropertyContainers.Length;
            var objects = new object[len];
            
            for (int i = 0; i < len; i++)
                SerializeTo(objects, i, container.PropertyContainers[i]);

            return objects;
        }

        /// <summary>
        /// Slots are matched to properties by index, so the array needs at least as many elements
        /// as the type has properties; extra trailing elements are ignored.
        /// </summary>
        protected virtual void Deserialize(object[] objects)
        {
            var type = GetType();
            var propertyContainers = SerializedTypeContainerByType[type].PropertyContainers;
            for (int i = 0; i < propertyContainers.Length; i++)
                DeserializeFrom(objects[i], propertyContainers[i]);
        }

        /// <summary>
        /// Nested SerializedData becomes its own object[] (null when the property is null),
        /// collections of SerializedData become an object[] of element payloads, and any other
        /// value is stored as is for Protocol16 or the caller to encode.
        /// </summary>
        private void SerializeTo(IList<object> objects, int index, PropertyContainer propertyContainer)
        {
            var propertyValue = propertyContainer.PropertyInfo.GetValue(this);

            if (propertyContainer.IsSerializedData)
            {
                objects[index] = (propertyValue as SerializedData)?.Serialize();
                return;
            }
            
            if (propertyContainer.IsArrayOfSerializedData || propertyContainer.IsListOfSerializedData)
            {
                SerializeCollectionTo(objects, index, propertyValue);
                return;
            }

            objects[index] = propertyValue;
        }
        
        /// <summary>
        /// Mirrors SerializeTo branch for branch; in the raw branch SetValue needs the decoded
        /// value to be assignable to the property type.
        /// </summary>
        private void DeserializeFrom(object obj, PropertyContainer propertyContainer)
        {
            var property = propertyContainer.PropertyInfo;

            if (propertyContainer.IsSerializedData)
            {
                DeserializeFrom(obj, propertyContainer, property);
                return;
            }
            if (propertyContainer.IsArrayOfSerializedData || propertyContainer.IsListOfSerializedData)
            {
                DeserializeCollectionFrom(obj, propertyContainer.IsArrayOfSerializedData, propertyContainer, property);
                return;
            }
            
            property.SetValue(this, obj);
        }
        
        /// <summary>
        /// Reuses the nested instance already in the property, or creates one of the declared type
        /// when it is null; a null, non-array or empty slot leaves the property as it was, so a
        /// default such as new UniversalSerializedData survives a null slot.
        /// </summary>
        private void DeserializeFrom(object obj, PropertyContainer propertyContainer, PropertyInfo property)
        {
            if (property.GetValue(this) is not SerializedData serializedData)
                serializedData = Activator.CreateInstance(propertyContainer.Type) as SerializedData;

            if (obj is object[] objs && objs.Length > 0 && serializedData != null)
            {
                serializedData.Deserialize(objs);
                property.SetValue(this, serializedData);
            }
        }
        
        /// <summary>
        /// An array property gets a fresh array of the payload's length; a list property gets a new
        /// instance of its declared type, which needs a parameterless constructor, and elements are
        /// appended in order. A slot that is not object[], such as null, leaves the property
        /// unchanged.
        /// </summary>
        private void DeserializeCollectionFrom(object obj, bool isArray, 
            PropertyContainer propertyContainer, PropertyInfo property)
        {
            if (obj is object[] objs)
            {
                var collectionType = propertyContainer.CollectionType;
                var collection = isArray ? Array.CreateInstance(collectionType, objs.Length) as IList 
                    : Activator.CreateInstance(property.PropertyType) as IList;

                for (int i = 0; i < objs.Length; i++)
                    DeserializeCollectionElement(collection, collectionType, isArray, objs[i], i);
                
                property.SetValue(this, collection);
            }
        }

        private static Type GetType(int typeId) => CollectionsUtil.GetOrDefault(typeId, TypeByTypeId);
        private static int GetTypeId(Type type) => CollectionsUtil.GetOrDefault(type, TypeIdByType);

        /// <summary>
        /// Ids depend only on the simple Name of each concrete subclass, not its namespace;
        /// abstract bases such as StoredSerializedData get no id or container.
        /// </summary>
        private static void InitSerializedTypes()
        {
            var types = SerializedBaseType
                .Assembly
                .GetTypes()
                .Where(t => t.IsSubclassOf(SerializedBaseType) && !t.IsAbstract)
                .OrderBy(t => t.Name)
                .ToArray();
            
            for (int i = 0; i < types.Length; i++)
            {
                var type = types[i];
                TypeIdByType[type] = i;
                TypeByTypeId[i] = type;
                
                SerializedTypeContainerByType[type] = CreateSerializedTypeContainerFor(type);
            }
        }
        
        private static SerializedTypeContainer CreateSerializedTypeContainerFor(Type type)
        {
            var propertyContainers = Array.ConvertAll(GetSortedSerializedProperties(type),
                CreatePropertyContainerFor);
            
            return new SerializedTypeContainer {PropertyContainers = propertyContainers};
        }

        /// <summary>
        /// Inherited public properties are included, so UniversalServerUserData gets slots in the
        /// order Data, DataId, UserId, Version; properties without FirestoreProperty, such as Level
        /// on volatile data, get none.
        /// </summary>
        private static PropertyInfo[] GetSortedSerializedProperties(Type serializedDataType) =>
            serializedDataType
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => Attribute.IsDefined(p, SerializedPropertyAttributeType))
                .OrderBy(p => p.Name)
                .ToArray();

        /// <summary>
        /// Arrays and List&lt;T&gt; both count as IList; for a non-array list the element type is
        /// the first generic argument, so a list property must be generic. Example:
        /// List&lt;PoseSerializedData&gt; gives CollectionType PoseSerializedData and
        /// IsListOfSerializedData, while int[] gets no CollectionType and is copied raw.
        /// </summary>
        private static PropertyContainer CreatePropertyContainerFor(PropertyInfo propertyInfo)
        {
            var propertyType = propertyInfo.PropertyType;
            
            bool isList = ListInterfaceType.IsAssignableFrom(propertyType);
            bool isArray = isList && propertyType.IsArray;
            
            var collectionType = !isList ? null : isArray ? propertyType.GetElementType() 
                : propertyType.GetGenericArguments()[0];
            
            bool isCollectionOfSerializedData = collectionType != null && collectionType.IsSubclassOf(SerializedBaseType);
            
            return new PropertyContainer
            {
                PropertyInfo = propertyInfo,
                Type = propertyType,
                CollectionType = !isCollectionOfSerializedData ? null : collectionType,
                IsSerializedData = propertyType.IsSubclassOf(SerializedBaseType),
                IsArrayOfSerializedData = isCollectionOfSerializedData & isArray,
                IsListOfSerializedData = isCollectionOfSerializedData && !isArray,
            };
        }
        
        /// <summary>
        /// A null collection leaves the slot at its default null; any element that is not
        /// SerializedData, including a null element, is written as null.
        /// </summary>
        private static void SerializeCollectionTo(IList<object> objects, int index, object propertyValue)
        {
            if (propertyValue is IList list)
            {
                int length = list.Count;
                var serializedObjects = new object[length];
                
                for (int i = 0; i < length; i++)
                {
                    var itemValue = list[i];

                    if (itemValue is SerializedData itemAsSerializedData)
                        serializedObjects[i] = itemAsSerializedData.Serialize();
                }
                objects[index] = serializedObjects;
            }
        }
        
        /// <summary>
        /// Each entry becomes a new default-constructed element, filled only when the entry is an
        /// object[], so a null entry comes back as a default element rather than null. Arrays are
        /// filled by index, lists by Add.
        /// </summary>
        private static void DeserializeCollectionElement(IList collection, Type collectionType, 
            bool isArray, object collectionObject, int index)
        {
            var serializedData = Activator.CreateInstance(collectionType) as SerializedData;
            if (collectionObject is object[] collectionObjects)
                serializedData?.Deserialize(collectionObjects);

            if (isArray)
                collection[index] = serializedData;
            else collection?.Add(serializedData);
        }
    }
}
