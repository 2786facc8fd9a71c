// Stand-in for Photon's ExitGames.Client.Photon.Protocol16: encodes object trees to bytes and back (a format of its own, in Photon's spirit; not Photon's bytes).
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon {
  // Every value is a type code, then its body; numbers are big-endian, lengths and counts are int32.
  //   '*' null (no body)
  //   'b' byte, 'k' short, 'i' int, 'l' long, 'f' float, 'd' double, 'o' bool (one byte, 0 or 1)
  //   's' string: byte count, UTF-8 bytes          'x' byte[]: length, bytes
  //   'z' object[]: length, each element as a value  'h' Hashtable: count, key and value of each entry as values
  //   'y' T[]: type code of T, length, elements      'L' List<T>: type code of T, count, elements
  //   'D' Dictionary<K, V>: type codes of K and V, count, key and value of each entry
  //   'V' UnityEngine.Vector3: x, y, z as floats (the Unity type that PUN adds to the protocol, for observers' streams)
  //   0 object: only as the type code of elements, keys or values (each one is then written as a value)
  // An element, key or value of type byte, short, int, long, float, double or bool is written as its bare body;
  // any other is written as a value (type code and body), so it may be null.
  // An enum value is written as its underlying number, as Photon does.
  public class Protocol16 {
    private const byte NullCode = (byte)'*', ObjectCode = 0,
      ByteCode = (byte)'b', ShortCode = (byte)'k', IntCode = (byte)'i', LongCode = (byte)'l',
      FloatCode = (byte)'f', DoubleCode = (byte)'d', BoolCode = (byte)'o', StringCode = (byte)'s',
      ByteArrayCode = (byte)'x', ObjectArrayCode = (byte)'z', HashtableCode = (byte)'h',
      ArrayCode = (byte)'y', ListCode = (byte)'L', DictionaryCode = (byte)'D', Vector3Code = (byte)'V';

    public byte[] Serialize(object obj) {
      var writer = new Writer();
      writer.WriteValue(obj);
      return writer.ToArray();
    }

    public object Deserialize(byte[] data) {
      if (data == null)
        throw new ArgumentNullException(nameof(data));
      var reader = new Reader(data);
      object value = reader.ReadValue();
      reader.EnsureEnd();
      return value;
    }

    // \ Section: types ----------------------------------------------------------------------------------------

    private static bool IsBare(Type type) =>
      type == typeof(byte) || type == typeof(short) || type == typeof(int) || type == typeof(long)
      || type == typeof(float) || type == typeof(double) || type == typeof(bool);

    private static byte CodeOf(Type type) {
      if (type == typeof(object)) return ObjectCode;
      if (type == typeof(byte)) return ByteCode;
      if (type == typeof(short)) return ShortCode;
      if (type == typeof(int)) return IntCode;
      if (type == typeof(long)) return LongCode;
      if (type == typeof(float)) return FloatCode;
      if (type == typeof(double)) return DoubleCode;
      if (type == typeof(bool)) return BoolCode;
      if (type == typeof(string)) return StringCode;
      if (type == typeof(byte[])) return ByteArrayCode;
      if (type == typeof(object[])) return ObjectArrayCode;
      if (type == typeof(Hashtable)) return HashtableCode;
      if (type == typeof(UnityEngine.Vector3)) return Vector3Code;
      if (type.IsArray && type == type.GetElementType().MakeArrayType()) return ArrayCode;
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return ListCode;
      if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return DictionaryCode;
      throw new NotSupportedException($"Protocol16 cannot serialize values of type {type.FullName}.");
    }

    private static Type ElementTypeOf(Type type) => type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];

    // \ Section: writing --------------------------------------------------------------------------------------

    private sealed class Writer {
      private readonly MemoryStream _stream = new MemoryStream();

      public byte[] ToArray() => _stream.ToArray();

      public void WriteValue(object value) {
        if (value == null) {
          _stream.WriteByte(NullCode);
          return;
        }
        Type type = value.GetType();
        if (type.IsEnum) {
          type = Enum.GetUnderlyingType(type);
          value = Convert.ChangeType(value, type);
        }
        if (type == typeof(object))
          throw new NotSupportedException("Protocol16 cannot serialize a bare System.Object.");
        WriteTypeCode(type);
        WriteBody(type, value);
      }

      private void WriteTypeCode(Type type) {
        byte code = CodeOf(type);
        _stream.WriteByte(code);
        if (code == ArrayCode || code == ListCode) {
          WriteTypeCode(ElementTypeOf(type));
        } else if (code == DictionaryCode) {
          Type[] arguments = type.GetGenericArguments();
          WriteTypeCode(arguments[0]);
          WriteTypeCode(arguments[1]);
        }
      }

      private void WriteElement(Type type, object value) {
        if (IsBare(type))
          WriteBody(type, value);
        else
          WriteValue(value);
      }

      private void WriteBody(Type type, object value) {
        Span<byte> buffer = stackalloc byte[8];
        switch (CodeOf(type)) {
          case ByteCode:
            _stream.WriteByte((byte)value);
            break;
          case ShortCode:
            BinaryPrimitives.WriteInt16BigEndian(buffer, (short)value);
            _stream.Write(buffer.Slice(0, 2));
            break;
          case IntCode:
            WriteInt((int)value);
            break;
          case LongCode:
            BinaryPrimitives.WriteInt64BigEndian(buffer, (long)value);
            _stream.Write(buffer);
            break;
          case FloatCode:
            BinaryPrimitives.WriteSingleBigEndian(buffer, (float)value);
            _stream.Write(buffer.Slice(0, 4));
            break;
          case DoubleCode:
            BinaryPrimitives.WriteDoubleBigEndian(buffer, (double)value);
            _stream.Write(buffer);
            break;
          case BoolCode:
            _stream.WriteByte((bool)value ? (byte)1 : (byte)0);
            break;
          case StringCode:
            // A string here carries a 32-bit byte count, so its length has no cap. Photon's
            // Protocol16 writes a 16-bit length and cannot send a string longer than 32767 bytes.
            WriteBytes(Encoding.UTF8.GetBytes((string)value));
            break;
          case ByteArrayCode:
            WriteBytes((byte[])value);
            break;
          case ObjectArrayCode:
            var objects = (object[])value;
            WriteInt(objects.Length);
            foreach (object item in objects)
              WriteValue(item);
            break;
          case Vector3Code:
            var vector = (UnityEngine.Vector3)value;
            foreach (float coordinate in new[] { vector.x, vector.y, vector.z }) {
              BinaryPrimitives.WriteSingleBigEndian(buffer, coordinate);
              _stream.Write(buffer.Slice(0, 4));
            }
            break;
          case HashtableCode:
            var hashtable = (Hashtable)value;
            WriteInt(hashtable.Count);
            foreach (KeyValuePair<object, object> entry in hashtable) {
              WriteValue(entry.Key);
              WriteValue(entry.Value);
            }
            break;
          case ArrayCode:
          case ListCode:
            var list = (IList)value;
            Type elementType = ElementTypeOf(type);
            WriteInt(list.Count);
            foreach (object item in list)
              WriteElement(elementType, item);
            break;
          case DictionaryCode:
            var dictionary = (IDictionary)value;
            Type[] arguments = type.GetGenericArguments();
            WriteInt(dictionary.Count);
            foreach (DictionaryEntry entry in dictionary) {
              WriteElement(arguments[0], entry.Key);
              WriteElement(arguments[1], entry.Value);
            }
            break;
        }
      }

      private void WriteInt(int value) {
        Span<byte> buffer = stackalloc byte[4];
        BinaryPrimitives.WriteInt32BigEndian(buffer, value);
        _stream.Write(buffer);
      }

      private void WriteBytes(byte[] bytes) {
        WriteInt(bytes.Length);
        _stream.Write(bytes, 0, bytes.Length);
      }
    }

    // \ Section: reading --------------------------------------------------------------------------------------

    private sealed class Reader {
      private readonly byte[] _data;
      private int _position;

      public Reader(byte[] data) {
        _data = data;
      }

      public void EnsureEnd() {
        if (_position != _data.Length)
          throw new InvalidDataException($"Protocol16: {_data.Length - _position} bytes left after the value.");
      }

      public object ReadValue() {
        byte code = ReadByte();
        if (code == NullCode)
          return null;
        if (code == ObjectCode)
          throw new InvalidDataException("Protocol16: a value cannot be of type System.Object.");
        return ReadBody(ReadTypeCode(code));
      }

      private Type ReadTypeCode(byte code) {
        switch (code) {
          case ObjectCode: return typeof(object);
          case ByteCode: return typeof(byte);
          case ShortCode: return typeof(short);
          case IntCode: return typeof(int);
          case LongCode: return typeof(long);
          case FloatCode: return typeof(float);
          case DoubleCode: return typeof(double);
          case BoolCode: return typeof(bool);
          case StringCode: return typeof(string);
          case ByteArrayCode: return typeof(byte[]);
          case ObjectArrayCode: return typeof(object[]);
          case HashtableCode: return typeof(Hashtable);
          case Vector3Code: return typeof(UnityEngine.Vector3);
          case ArrayCode: return ReadTypeCode(ReadByte()).MakeArrayType();
          case ListCode: return typeof(List<>).MakeGenericType(ReadTypeCode(ReadByte()));
          case DictionaryCode:
            Type keyType = ReadTypeCode(ReadByte());
            return typeof(Dictionary<,>).MakeGenericType(keyType, ReadTypeCode(ReadByte()));
          default:
            throw new InvalidDataException($"Protocol16: unknown type code {code} at byte {_position - 1}.");
        }
      }

      private object ReadElement(Type type) {
        if (IsBare(type))
          return ReadBody(type);
        object value = ReadValue();
        if (value != null && !type.IsInstanceOfType(value))
          throw new InvalidDataException($"Protocol16: a {value.GetType().FullName} where a {type.FullName} was expected.");
        return value;
      }

      private object ReadBody(Type type) {
        switch (CodeOf(type)) {
          case ByteCode:
            return ReadByte();
          case ShortCode:
            return BinaryPrimitives.ReadInt16BigEndian(Take(2));
          case IntCode:
            return ReadInt();
          case LongCode:
            return BinaryPrimitives.ReadInt64BigEndian(Take(8));
          case FloatCode:
            return BinaryPrimitives.ReadSingleBigEndian(Take(4));
          case DoubleCode:
            return BinaryPrimitives.ReadDoubleBigEndian(Take(8));
          case BoolCode:
            byte flag = ReadByte();
            if (flag > 1)
              throw new InvalidDataException($"Protocol16: bad bool byte {flag} at byte {_position - 1}.");
            return flag == 1;
          case StringCode:
            return Encoding.UTF8.GetString(Take(ReadCount()));
          case ByteArrayCode:
            return Take(ReadCount()).ToArray();
          case ObjectArrayCode:
            var objects = new object[ReadCount()];
            for (int i = 0; i < objects.Length; i++)
              objects[i] = ReadValue();
            return objects;
          case Vector3Code:
            return new UnityEngine.Vector3(BinaryPrimitives.ReadSingleBigEndian(Take(4)), BinaryPrimitives.ReadSingleBigEndian(Take(4)),
              BinaryPrimitives.ReadSingleBigEndian(Take(4)));
          case HashtableCode:
            int entries = ReadCount();
            var hashtable = new Hashtable(entries);
            for (int i = 0; i < entries; i++)
              AddEntry(hashtable, ReadValue(), ReadValue());
            return hashtable;
          case ArrayCode:
            Type elementType = type.GetElementType();
            Array array = Array.CreateInstance(elementType, ReadCount());
            for (int i = 0; i < array.Length; i++)
              array.SetValue(ReadElement(elementType), i);
            return array;
          case ListCode:
            Type itemType = type.GetGenericArguments()[0];
            int count = ReadCount();
            var list = (IList)Activator.CreateInstance(type, count);
            for (int i = 0; i < count; i++)
              list.Add(ReadElement(itemType));
            return list;
          case DictionaryCode:
            Type[] arguments = type.GetGenericArguments();
            int pairs = ReadCount();
            var dictionary = (IDictionary)Activator.CreateInstance(type);
            for (int i = 0; i < pairs; i++)
              AddEntry(dictionary, ReadElement(arguments[0]), ReadElement(arguments[1]));
            return dictionary;
          default:
            throw new InvalidDataException($"Protocol16: a value cannot be of type {type.FullName}.");
        }
      }

      private static void AddEntry(IDictionary dictionary, object key, object value) {
        if (key == null || dictionary.Contains(key))
          throw new InvalidDataException($"Protocol16: null or repeated dictionary key '{key}'.");
        dictionary.Add(key, value);
      }

      private byte ReadByte() => Take(1)[0];

      private int ReadInt() => BinaryPrimitives.ReadInt32BigEndian(Take(4));

      // A length or count: every element takes at least one byte, so it cannot exceed the bytes left.
      private int ReadCount() {
        int count = ReadInt();
        if (count < 0 || count > _data.Length - _position)
          throw new InvalidDataException($"Protocol16: bad length {count} at byte {_position - 4}.");
        return count;
      }

      private ReadOnlySpan<byte> Take(int length) {
        if (length > _data.Length - _position)
          throw new InvalidDataException($"Protocol16: data ends at byte {_data.Length}, {length} more needed at byte {_position}.");
        var span = new ReadOnlySpan<byte>(_data, _position, length);
        _position += length;
        return span;
      }
    }
  }
}
