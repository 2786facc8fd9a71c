/*
 * Converts concrete subclass instances into nested object arrays that Photon's Protocol16 can
 * encode as bytes, and restores them from those arrays. The static constructor scans this assembly
 * once for non-abstract subclasses. It numbers them by sorted type name and caches, for each, its
 * FirestoreProperty-marked public properties in name order plus an MD5 hex hash of those names.
 * Serializing writes the hash at slot 0 and each property value after it, recursing into nested
 * subclass values and into arrays or lists of them. Deserializing checks the hash first, then
 * assigns the slots back in the same order.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Firebase.Firestore;
using UnityEngine;
using PrinoNo.CoreLib.Utils.DotnetOnlyBased;

namespace CyveVik.Core.Model.Common.Data.Firestore
{
    [FirestoreData]
    public abstract class FirestoreBytesData
    {
        private enum HashUsingMode
        {
            NoUse,
            LogError,
            Exception
        }

        /// <summary>
        /// Per-type cache built once: the properties in serialization order and the hash that
        /// guards that order.
        /// </summary>
        private class FirestoreTypeContainer
        {
            public PropertyContainer[] PropertyContainers { get; set; }
            public string Hash { get; set; }
        }

        /// <summary>
        /// Flags are decided once in CreatePropertyContainerFor, so SerializeTo and DeserializeFrom
        /// only branch on them instead of inspecting types again.
        /// </summary>
        private class PropertyContainer
        {
            public PropertyInfo PropertyInfo { get; set; }
            public Type Type { get; set; }
            /// <summary>
            /// Element type, set only when the elements are subclasses of the base type; otherwise
            /// null.
            /// </summary>
            public Type CollectionType { get; set; }
            public bool IsFirestoreData { get; set; }
            public bool IsArrayOfFirestoreData { get; set; }
            public bool IsListOfFirestoreData { get; set; }
        }

        private const HashUsingMode HashMode = HashUsingMode.LogError;
        /// <summary>
        /// Formats each hash byte as two lowercase hex digits, so a 16-byte MD5 digest becomes a
        /// 32-character string.
        /// </summary>
        private const string TwoHexFormat = "x2";

        private static readonly Type FirestoreBaseType;
        private static readonly Type ListInterfaceType;
        private static readonly Type FirestorePropertyAttributeType;
        private static readonly HashAlgorithm HashAlgorithm;
        private static readonly Protocol16 Protocol;
        /// <summary>
        /// An id is the type's index in the name-sorted list of subclasses, so ids depend on which
        /// subclasses exist: with A, B, C as ids 0, 1, 2, adding Ab moves B to 2 and C to 3, and
        /// stored ids then resolve to other types.
        /// </summary>
        private static readonly Dictionary<int, Type> TypeByTypeId;
        private static readonly Dictionary<Type, int> TypeIdByType;
        private static readonly Dictionary<Type, FirestoreTypeContainer> FirestoreTypeContainerByType;

        /// <summary>
        /// Result is {typeId, payload}, where the payload is the instance's own array with its hash
        /// at index 0.
        /// </summary>
        public static object[] Serialize<T>(T data) where T : FirestoreBytesData
        {
            Type dataType = data.GetType();
            int typeId = GetTypeId(dataType);

            return new object[] { typeId, data.Serialize() };
        }

        /// <summary>
        /// Returns null unless the input is a two-element array holding an int and an object[], and
        /// also when the id maps to no type; creating the instance needs a public parameterless
        /// constructor.
        /// </summary>
        public static FirestoreBytesData Deserialize(object obj)
        {
            if (obj is not object[] data || data.Length != 2 || data[0] is not int typeId || data[1] is not object[] objects)
                return null;

            FirestoreBytesData firestoreData = GetType(typeId) is Type type ? Activator.CreateInstance(type) as FirestoreBytesData : null;
            firestoreData?.Deserialize(objects);

            return firestoreData;
        }

        /// <summary>
        /// The bytes hold only the instance's array and no type id, so the reader must already hold
        /// an instance of the right type and call DeserializeBytes on it.
        /// </summary>
        public virtual byte[] SerializeBytes()
        {
            return Protocol.Serialize(Serialize());
        }

        public virtual void DeserializeBytes(byte[] data)
        {
            Deserialize(Protocol.Deserialize(data) as object[]);
        }

        /// <summary>
        /// Fields are assigned before InitFirestoreTypes because it fills the dictionaries and
        /// hashes property names with HashAlgorithm.
        /// </summary>
        static FirestoreBytesData()
        {
            FirestoreBaseType = typeof(FirestoreBytesData);
            ListInterfaceType = typeof(IList);
            FirestorePropertyAttributeType = typeof(FirestorePropertyAttribute);

            HashAlgorithm = MD5.Create();
            Protocol = new Protocol16();

            TypeByTypeId = new Dictionary<int, Type>();
            TypeIdByType = new Dictionary<Type, int>();
            FirestoreTypeContainerByType = new Dictionary<Type, FirestoreTypeContainer>();

            InitFirestoreTypes();
        }

        /// <summary>
        /// Layout is hash first, then property i at index i + 1; properties Level and Name give
        /// {hash, Level, Name}.
        /// </summary>
        protected virtual object[] Serialize()
        {
            FirestoreTypeContainer container = FirestoreTypeContainerByType[GetType()];
            PropertyContainer[] propertyContainers = container.PropertyContainers;
            int numProperties = propertyContainers.Length;
            object[] objects = new object[numProperties + 1];

            objects[0] = container.Hash;

            for (int i = 0; i < numProperties; i++)
                SerializeTo(objects, i + 1, propertyContainers[i]);

            return objects;
        }

        protected virtual void Deserialize(object[] objects)
        {
            Type type = GetType();
            FirestoreTypeContainer container = FirestoreTypeContainerByType[type];
            PropertyContainer[] propertyContainers = container.PropertyContainers;

            // On a mismatch the instance is left exactly as it was; no property is assigned.
            if (!CompareHashes(objects, container, type))
                return;

            // Equal hashes mean the same property names, so the array has the expected count of
            // property slots after the hash.
            for (int i = 0; i < propertyContainers.Length; i++)
                DeserializeFrom(objects[i + 1], propertyContainers[i]);
        }
        
        private void SerializeTo(IList<object> objects, int index, PropertyContainer propertyContainer)
        {
            // Plain values are stored as they are, so their types must be ones Protocol16 can
            // encode.
            object propertyValue = propertyContainer.PropertyInfo.GetValue(this);

            // A null nested value becomes a null slot.
            if (propertyContainer.IsFirestoreData)
                objects[index] = (propertyValue as FirestoreBytesData)?.Serialize();
            else if (propertyContainer.IsArrayOfFirestoreData || propertyContainer.IsListOfFirestoreData)
                SerializeFirestoreCollectionTo(objects, index, propertyValue);
            else
                objects[index] = propertyValue;
        }

        private void DeserializeFrom(object obj, PropertyContainer propertyContainer)
        {
            PropertyInfo property = propertyContainer.PropertyInfo;

            if (propertyContainer.IsFirestoreData)
                DeserializeFirestoreDataFrom(obj, propertyContainer, property);
            else if (propertyContainer.IsArrayOfFirestoreData || propertyContainer.IsListOfFirestoreData)
                DeserializeFirestoreCollectionFrom(obj, propertyContainer.IsArrayOfFirestoreData, propertyContainer, property);
            else
                property.SetValue(this, obj);
        }

        /// <summary>
        /// Reuses the nested instance already in the property if present, else creates one of the
        /// declared property type; a null, empty or non-array slot leaves the property unchanged.
        /// </summary>
        private void DeserializeFirestoreDataFrom(object obj, PropertyContainer propertyContainer, PropertyInfo property)
        {
            FirestoreBytesData firestoreData = property.GetValue(this) as FirestoreBytesData;
            firestoreData ??= Activator.CreateInstance(propertyContainer.Type) as FirestoreBytesData;

            if (obj is object[] serialized && serialized.Length > 0 && firestoreData != null)
            {
                firestoreData.Deserialize(serialized);
                property.SetValue(this, firestoreData);
            }
        }

        private void DeserializeFirestoreCollectionFrom(object obj, bool isArray, PropertyContainer propertyContainer, PropertyInfo property)
        {
            if (obj is not object[] objects)
                return;

            Type collectionType = propertyContainer.CollectionType;
            // Lists come from the declared property type's parameterless constructor; arrays are
            // sized to the serialized element count.
            IList collection = !isArray ? Activator.CreateInstance(property.PropertyType) as IList : Array.CreateInstance(collectionType, objects.Length);

            for (int i = 0; i < objects.Length; i++)
                DeserializeFirestoreCollectionElement(collection, collectionType, isArray, objects[i], i);

            property.SetValue(this, collection);
        }

        private static Type GetType(int typeId) => typeId.GetOrDefault(TypeByTypeId);

        private static int GetTypeId(Type type) => type.GetOrDefault(TypeIdByType);

        private static void InitFirestoreTypes()
        {
            // Sorting by name fixes the id order no matter what order reflection returns the types
            // in.
            Type[] types = FirestoreBaseType.Assembly.GetTypes().Where((t) => t.IsSubclassOf(FirestoreBaseType) && !t.IsAbstract).OrderBy((t) => t.Name).ToArray();

            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                TypeIdByType[type] = i;
                TypeByTypeId[i] = type;
                FirestoreTypeContainerByType[type] = CreateFirestoreTypeContainerFor(type);
            }
        }

        private static FirestoreTypeContainer CreateFirestoreTypeContainerFor(Type type)
        {
            PropertyInfo[] sortedProperties = GetSortedFirestoreProperties(type);
            PropertyContainer[] propertyContainers = Array.ConvertAll(sortedProperties, CreatePropertyContainerFor);
            string hash = ComputeHash(sortedProperties);

            return new FirestoreTypeContainer() { PropertyContainers = propertyContainers, Hash = hash };
        }

        private static PropertyInfo[] GetSortedFirestoreProperties(Type type)
        {
            // Name order makes the slot layout independent of reflection order; renaming, adding
            // or removing a marked property changes both layout and hash.
            return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                       .Where((p) => Attribute.IsDefined(p, FirestorePropertyAttributeType))
                       .OrderBy((p) => p.Name)
                       .ToArray();
        }

        private static PropertyContainer CreatePropertyContainerFor(PropertyInfo propertyInfo)
        {
            Type propertyType = propertyInfo.PropertyType;
            // Arrays also implement IList, so isArray is checked inside the list case.
            bool isList = ListInterfaceType.IsAssignableFrom(propertyType);
            bool isArray = isList && propertyType.IsArray;
            // For a non-array list the element type is taken as the first generic argument.
            Type collectionType = isList ? (isArray ? propertyType.GetElementType() : propertyType.GetGenericArguments()[0]) : null;
            // This local flag is about the elements; the property's own subclass check is made
            // separately for IsFirestoreData.
            bool isFirestoreData = collectionType != null && collectionType.IsSubclassOf(FirestoreBaseType);

            return new PropertyContainer()
            {
                PropertyInfo = propertyInfo,
                Type = propertyType,
                CollectionType = isFirestoreData ? collectionType : null,
                IsFirestoreData = propertyType.IsSubclassOf(FirestoreBaseType),
                IsArrayOfFirestoreData = isFirestoreData && isArray,
                IsListOfFirestoreData = isFirestoreData && !isArray
            };
        }

        private static string ComputeHash(IEnumerable<PropertyInfo> properties)
        {
            // Aggregate without a seed throws on an empty sequence, so every concrete subclass
            // needs at least one marked property or the static constructor fails.
            string concatenation = properties.Select((p) => p.Name).Aggregate((p1, p2) => p1 + p2);
            byte[] hashBytes = HashAlgorithm.ComputeHash(Encoding.UTF8.GetBytes(concatenation));

            return hashBytes.Select<byte, string>((b) => b.ToString(TwoHexFormat)).Aggregate(((s1, s2) => s1 + s2));
        }

        /// <summary>
        /// A non-list value leaves the slot null; elements that are not subclass instances, nulls
        /// included, stay null in the output array.
        /// </summary>
        private static void SerializeFirestoreCollectionTo(IList<object> objects, int index, object propertyValue)
        {
            if (propertyValue is not IList collection)
                return;

            int count = collection.Count;
            object[] serializedCollection = new object[count];

            for (int i = 0; i < count; i++)
            {
                object element = collection[i];

                if (element is not FirestoreBytesData firestoreData)
                    continue;

                serializedCollection[i] = firestoreData.Serialize();
            }

            objects[index] = serializedCollection;
        }

        /// <summary>
        /// A null or non-array element still yields a fresh default-constructed instance rather
        /// than null.
        /// </summary>
        private static void DeserializeFirestoreCollectionElement(IList collection, Type collectionType, bool isArray, object collectionObject, int index)
        {
            FirestoreBytesData firestoreData = Activator.CreateInstance(collectionType) as FirestoreBytesData;

            if (firestoreData != null)
            {
                if (collectionObject is object[] serialized)
                    firestoreData.Deserialize(serialized);
            }

            // Arrays are filled by index while lists are appended to, so list order follows the
            // serialized order.
            if (isArray)
                collection[index] = firestoreData;
            else
                collection?.Add(firestoreData);
        }

        private static bool CompareHashes(IReadOnlyList<object> objects, FirestoreTypeContainer container, Type type)
        {
            // A missing or non-string slot 0 counts as a mismatch, as does any hash differing from
            // the one computed for the current property set.
            if (objects[0] is not string || (string)objects[0] != container.Hash)
            {
                Debug.LogError($"Serialized data {type.Name} and current project data have different hashes. The data is not read.");
                return false;
            }

            return true;
        }
    }
}
