/*
 * Converts level-editor records to bytes and back in two stages. When writing, WriteRecord runs
 * the record's Serialize with m_reading false, so each overload stores its field into the current
 * Record. Nested records get their own Record, giving a tree that WriteValue then flattens into
 * tagged bytes. When reading, ReadValue rebuilds that tree. ReadRecord then asks the factory for a
 * fresh instance by type number and runs the same Serialize with m_reading true, so each overload
 * copies its stored value back into the field. The same factory, or one that numbers types alike,
 * must be used both ways.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Writes a record to bytes and reads it back through the record's own Serialize, which passes
/// each field by ref under its key. A record is stored as its factory type number and its values by
/// key, so a key missing from the bytes leaves the field as the new record has it, and a key the
/// record no longer asks for is skipped.
/// </summary>
public class DataSerializer
{
    /// <summary>
    /// Each stored value starts with one of these as a byte, namely its position in this list (Null
    /// 0 up to StringArray 14). Saved data depends on those numbers, so existing members must keep
    /// their order.
    /// </summary>
    private enum Tag : byte
    {
        Null,
        Int,
        Float,
        Bool,
        String,
        Vector2,
        Vector3,
        Quaternion,
        Color32,
        IntArray,
        Vector3Array,
        Record,
        RecordArray,
        QuaternionArray,
        StringArray
    }

    /// <summary>
    /// The in-between form of one record: its factory type number and its fields by key. Each field
    /// is a boxed primitive, an array, a nested Record, a Record[] or null.
    /// </summary>
    private class Record
    {
        public int type;
        public Dictionary<string, object> values = new Dictionary<string, object>();
    }

    /// <summary>
    /// Fixed per instance. Every Serialize overload branches on it, so one instance only writes or
    /// only reads.
    /// </summary>
    private readonly bool m_reading;
    /// <summary>
    /// The record that the running Serialize call fills or reads. WriteRecord and ReadRecord swap
    /// it in and out, and it is null before the first of them runs.
    /// </summary>
    private Record m_record;

    private DataSerializer(bool reading)
    {
        m_reading = reading;
    }

    /// <summary>
    /// Null data gives a null root, written as the single Tag.Null byte.
    /// </summary>
    public static byte[] Serialize(IDataSerializable data, IDataSerializableFactory factory)
    {
        Record root = new DataSerializer(false).WriteRecord(data, factory);
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                WriteValue(writer, root);
            }
            // Disposing the BinaryWriter flushes and closes the stream, and MemoryStream.ToArray
            // still works once the stream is closed.
            return stream.ToArray();
        }
    }

    public static IDataSerializable Deserialize(byte[] bytes, IDataSerializableFactory factory)
    {
        using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes), Encoding.UTF8))
        {
            // If the first value is not a record, as Record gives null, and so does the result.
            // Unknown tags throw InvalidDataException, and bytes that end early throw
            // EndOfStreamException.
            return new DataSerializer(true).ReadRecord(ReadValue(reader) as Record, factory);
        }
    }

    /// <summary>
    /// The primitive overloads all go through Value, which stores the value boxed as the overload's
    /// type. Reading matches that type exactly. A key written as int and later read into a float
    /// field therefore counts as missing, and the field keeps its value.
    /// </summary>
    public void Serialize(string key, ref int value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref float value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref bool value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref string value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref Vector2 value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref Vector3 value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref Quaternion value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref Color32 value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref int[] value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref Vector3[] value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref Quaternion[] value)
    {
        Value(key, ref value);
    }

    public void Serialize(string key, ref string[] value)
    {
        Value(key, ref value);
    }

    /// <summary>
    /// Enums are stored as plain int. Read back with Enum.ToObject, an undefined number still comes
    /// through. A field may also switch between int and an enum without losing data.
    /// </summary>
    public void Serialize<T>(string key, ref T value) where T : struct, Enum
    {
        if (!m_reading)
        {
            m_record.values[key] = Convert.ToInt32(value);
            return;
        }
        int number;
        if (TryRead(key, out number))
        {
            value = (T)Enum.ToObject(typeof(T), number);
        }
    }

    /// <summary>
    /// A null record is stored as a null entry. On reading it, TryRead succeeds with null and the
    /// field is set to default(T).
    /// </summary>
    public void Serialize<T>(string key, ref T value, IDataSerializableFactory factory) where T : IDataSerializable
    {
        if (!m_reading)
        {
            m_record.values[key] = WriteRecord(value, factory);
            return;
        }
        Record record;
        if (TryRead(key, out record))
        {
            IDataSerializable data = ReadRecord(record, factory);
            // Checked first because casting null to a value-type T would throw.
            value = data == null ? default(T) : (T)data;
        }
    }

    /// <summary>
    /// Lengths and null elements survive: a null element is written as Tag.Null and is left at
    /// default(T) when read.
    /// </summary>
    public void Serialize<T>(string key, ref T[] value, IDataSerializableFactory factory) where T : IDataSerializable
    {
        if (!m_reading)
        {
            Record[] records = null;
            if (value != null)
            {
                records = new Record[value.Length];
                for (int i = 0; i < value.Length; i++)
                {
                    records[i] = WriteRecord(value[i], factory);
                }
            }
            m_record.values[key] = records;
            return;
        }
        Record[] stored;
        if (!TryRead(key, out stored))
        {
            return;
        }
        // A stored null array sets the field to null, whereas a missing key leaves the field as it
        // was.
        if (stored == null)
        {
            value = null;
            return;
        }
        value = new T[stored.Length];
        for (int i = 0; i < stored.Length; i++)
        {
            IDataSerializable data = ReadRecord(stored[i], factory);
            if (data != null)
            {
                value[i] = (T)data;
            }
        }
    }

    private void Value<T>(string key, ref T value)
    {
        if (!m_reading)
        {
            m_record.values[key] = value;
            return;
        }
        T stored;
        if (TryRead(key, out stored))
        {
            value = stored;
        }
    }

    /// <summary>
    /// Succeeds only on an exact type match, or when the stored value is null and T can hold null.
    /// So a string saved as null reads back as null, but a null under an int key leaves the field
    /// as it was.
    /// </summary>
    private bool TryRead<T>(string key, out T value)
    {
        value = default(T);
        object stored;
        if (!m_record.values.TryGetValue(key, out stored))
        {
            return false;
        }
        if (stored is T)
        {
            value = (T)stored;
            return true;
        }
        return stored == null && default(T) == null;
    }

    private Record WriteRecord(IDataSerializable data, IDataSerializableFactory factory)
    {
        if (data == null)
        {
            return null;
        }
        Record record = new Record();
        // ReadRecord turns this number back into an instance with factory.GetInstance.
        record.type = factory.GetSerializableType(data);
        // The outer record is restored after the nested Serialize, so the caller's following
        // fields go back into it.
        Record outer = m_record;
        m_record = record;
        data.Serialize(this);
        m_record = outer;
        return record;
    }

    private IDataSerializable ReadRecord(Record record, IDataSerializableFactory factory)
    {
        if (record == null)
        {
            return null;
        }
        IDataSerializable data = factory.GetInstance(record.type);
        // Same swap as in WriteRecord: the nested record's fields are read from its own Record,
        // and then the outer one is current again.
        Record outer = m_record;
        m_record = record;
        data.Serialize(this);
        m_record = outer;
        return data;
    }

    private static void WriteValue(BinaryWriter writer, object value)
    {
        // Type patterns don't match null, so null, and any type not listed here, falls to the
        // default case and is written as Tag.Null alone.
        switch (value)
        {
            case int i:
                writer.Write((byte)Tag.Int);
                writer.Write(i);
                break;
            case float f:
                writer.Write((byte)Tag.Float);
                writer.Write(f);
                break;
            case bool b:
                writer.Write((byte)Tag.Bool);
                writer.Write(b);
                break;
            case string s:
                writer.Write((byte)Tag.String);
                // BinaryWriter writes a string as its UTF-8 byte count, encoded 7 bits per byte,
                // followed by the bytes.
                writer.Write(s);
                break;
            case Vector2 v:
                writer.Write((byte)Tag.Vector2);
                writer.Write(v.x);
                writer.Write(v.y);
                break;
            case Vector3 v:
                writer.Write((byte)Tag.Vector3);
                WriteVector3(writer, v);
                break;
            case Quaternion q:
                writer.Write((byte)Tag.Quaternion);
                writer.Write(q.x);
                writer.Write(q.y);
                writer.Write(q.z);
                writer.Write(q.w);
                break;
            // Four bytes: r, g, b, a.
            case Color32 c:
                writer.Write((byte)Tag.Color32);
                writer.Write(c.r);
                writer.Write(c.g);
                writer.Write(c.b);
                writer.Write(c.a);
                break;
            case int[] numbers:
                writer.Write((byte)Tag.IntArray);
                writer.Write(numbers.Length);
                foreach (int n in numbers)
                {
                    writer.Write(n);
                }
                break;
            case Vector3[] points:
                writer.Write((byte)Tag.Vector3Array);
                writer.Write(points.Length);
                foreach (Vector3 p in points)
                {
                    WriteVector3(writer, p);
                }
                break;
            case Quaternion[] rotations:
                writer.Write((byte)Tag.QuaternionArray);
                writer.Write(rotations.Length);
                foreach (Quaternion q in rotations)
                {
                    writer.Write(q.x);
                    writer.Write(q.y);
                    writer.Write(q.z);
                    writer.Write(q.w);
                }
                break;
            case string[] texts:
                writer.Write((byte)Tag.StringArray);
                writer.Write(texts.Length);
                foreach (string t in texts)
                {
                    // A null element is written as an empty string, so it reads back as "".
                    writer.Write(t ?? string.Empty);
                }
                break;
            // Layout: tag, type, field count, then a key and a tagged value for each field. A
            // record of type 3 with one int field hp = 5 takes 17 bytes, all little-endian: 0B, 03
            // 00 00 00, 01 00 00 00, 02 'h' 'p', 01, 05 00 00 00. Dictionary order is kept in the
            // bytes, but reading does not depend on it.
            case Record record:
                writer.Write((byte)Tag.Record);
                writer.Write(record.type);
                writer.Write(record.values.Count);
                foreach (KeyValuePair<string, object> entry in record.values)
                {
                    writer.Write(entry.Key);
                    WriteValue(writer, entry.Value);
                }
                break;
            // Each element carries its own tag: Record, or Null for a null element.
            case Record[] records:
                writer.Write((byte)Tag.RecordArray);
                writer.Write(records.Length);
                foreach (Record r in records)
                {
                    WriteValue(writer, r);
                }
                break;
            default:
                writer.Write((byte)Tag.Null);
                break;
        }
    }

    private static void WriteVector3(BinaryWriter writer, Vector3 v)
    {
        writer.Write(v.x);
        writer.Write(v.y);
        writer.Write(v.z);
    }

    private static object ReadValue(BinaryReader reader)
    {
        // Each case reads exactly what the matching WriteValue case wrote, in the same order;
        // changing one side alone shifts every later byte.
        Tag tag = (Tag)reader.ReadByte();
        switch (tag)
        {
            case Tag.Null:
                return null;
            case Tag.Int:
                return reader.ReadInt32();
            case Tag.Float:
                return reader.ReadSingle();
            case Tag.Bool:
                return reader.ReadBoolean();
            case Tag.String:
                return reader.ReadString();
            case Tag.Vector2:
                return new Vector2(reader.ReadSingle(), reader.ReadSingle());
            case Tag.Vector3:
                return ReadVector3(reader);
            case Tag.Quaternion:
                return new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
            case Tag.Color32:
                return new Color32(reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
            case Tag.IntArray:
                // The count comes first, followed by that many elements.
                int[] numbers = new int[reader.ReadInt32()];
                for (int i = 0; i < numbers.Length; i++)
                {
                    numbers[i] = reader.ReadInt32();
                }
                return numbers;
            case Tag.Vector3Array:
                Vector3[] points = new Vector3[reader.ReadInt32()];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = ReadVector3(reader);
                }
                return points;
            case Tag.QuaternionArray:
                Quaternion[] rotations = new Quaternion[reader.ReadInt32()];
                for (int i = 0; i < rotations.Length; i++)
                {
                    rotations[i] = new Quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
                }
                return rotations;
            case Tag.StringArray:
                string[] texts = new string[reader.ReadInt32()];
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i] = reader.ReadString();
                }
                return texts;
            case Tag.Record:
                Record record = new Record();
                record.type = reader.ReadInt32();
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = reader.ReadString();
                    // A repeated key would overwrite the earlier one; the writer never repeats
                    // keys, since it writes from a dictionary.
                    record.values[key] = ReadValue(reader);
                }
                return record;
            case Tag.RecordArray:
                Record[] records = new Record[reader.ReadInt32()];
                for (int i = 0; i < records.Length; i++)
                {
                    // The cast accepts Record or null; any other tag here throws
                    // InvalidCastException.
                    records[i] = (Record)ReadValue(reader);
                }
                return records;
            default:
                // Tag bytes past StringArray, from 15 up, end the read.
                throw new InvalidDataException("Unknown value tag " + tag + " in level data");
        }
    }

    private static Vector3 ReadVector3(BinaryReader reader)
    {
        return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
    }
}
