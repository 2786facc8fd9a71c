/*
 * Lets fields declare an alternative JSON key and rewrites a serialized JSON string between field
 * names and those keys. ModifyJson gathers, by reflection, every marked field on the type, its
 * base types and the types of its non-primitive fields, then replaces each quoted name as plain
 * text. With reverse false field names become keys; with reverse true the swap goes back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using PrinoNo.CoreLib.Constants;

namespace PrinoNo.CoreLib.Attributes
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true)]
    public class JsonNameAttribute : Attribute
    {
        public string Name { get; }
        
        public JsonNameAttribute(string name)
        {
            Name = name;
        }
        
        public static string ModifyJson(Type type, string json, bool reverse)
        {
            var fieldJsonNames = GetFieldJsonNames(type);

            var sb = new StringBuilder(json);
            
            // Pairs are applied in discovery order over the whole text. Example: field _score with
            // [JsonName("score")] turns {"_score":5} into {"score":5}, and reverse turns it back.
            fieldJsonNames.ForEach(f =>
            {
                var currentName = reverse ? f.JsonName : f.FieldName;
                var newName = reverse ? f.FieldName : f.JsonName;
                
                sb.Replace(currentName, newName);
            });
            
            return sb.ToString(); 
        }

        private static List<FieldJsonName> GetFieldJsonNames(Type type)
        {
            var result = new List<FieldJsonName>();
            GetFieldJsonNames(type, result);
            return result;
        }

        private static void GetFieldJsonNames(Type type, ICollection<FieldJsonName> fieldJsonNames)
        {
            GetFieldJsonNames(type, fieldJsonNames, new HashSet<Type>());
        }

        private static void GetFieldJsonNames(Type type, ICollection<FieldJsonName> fieldJsonNames, HashSet<Type> visitedTypes)
        {
            // visitedTypes stops cycles and repeats, so a type reached both as a base and as a
            // field type is scanned once.
            while (type != null && visitedTypes.Add(type))
            {
                // DeclaredOnly limits the scan to this type; inherited fields are picked up as the
                // loop climbs to BaseType.
                foreach (var fieldInfo in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var propertyType = fieldInfo.FieldType;

                    var attribute = fieldInfo.GetCustomAttribute<JsonNameAttribute>(true);
                    if (attribute != null)
                    {
                        // Both names are wrapped in double quotes so replacement matches whole
                        // quoted names rather than bare substrings.
                        var fieldName = CoreLibSymbols.QuotationMark + fieldInfo.Name + CoreLibSymbols.QuotationMark;
                        
                        var jsonValue = attribute.Name;
                        var jsonName = CoreLibSymbols.QuotationMark + jsonValue + CoreLibSymbols.QuotationMark;
                        
                        var fieldJsonName = new FieldJsonName(fieldName, jsonName);
                        
                        fieldJsonNames.Add(fieldJsonName);
                    }

                    // Every non-primitive field type is entered, including string and structs,
                    // sharing the same visited set.
                    if (!propertyType.IsPrimitive)
                    {
                        GetFieldJsonNames(propertyType, fieldJsonNames, visitedTypes);
                    }

                }

                type = type.BaseType;
            }
        }
        private class FieldJsonName
        {
            public string FieldName { get; }
            public string JsonName { get; }

            public FieldJsonName(string fieldName, string jsonName)
            {
                FieldName = fieldName;
                JsonName = jsonName;
            }
        }
    }
}
