/*
 * Declares internal types for mapping between JSON and objects: parse conditions and per-member
 * metadata. It also declares importer and exporter delegates in an internal object-typed form and
 * a public generic form, and a wrapper factory delegate.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }


    internal struct PropertyMetadata {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }

    internal delegate object ImporterFunc (object input);

    public delegate TValue ImporterFunc<TJson,TValue> (TJson input);

    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    public delegate IJsonWrapper WrapperFactory ();
}
