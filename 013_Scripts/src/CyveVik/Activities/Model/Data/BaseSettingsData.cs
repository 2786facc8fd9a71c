/*
 * Abstract Firestore-serializable base type that the generic settings accessors require for the
 * settings data they read.
 */
using Firebase.Firestore;
using CyveVik.Activities.Model.Interfaces;
using CyveVik.Libs.SerializationLib.Data.Stored.Activity;

namespace CyveVik.Activities.Model.Data
{
    [FirestoreData]
    public abstract class BaseSettingsData : ServerActivityData
    {
    }
}
