using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A typed and versioned block of data in a serialized world file. A new block is written through Writer and
/// saved with Save; a block read from a file is read through Reader.
/// </summary>
public class DataBlockEd
{
    private string type;
    private string version;
    private MemoryStream data;
    private BinaryWriter writer;
    private BinaryReader reader;

    /// <summary>
    /// Creates an empty block to write into.
    /// </summary>
    public DataBlockEd(string type, string version)
    {
        this.type = type;
        this.version = version;
        data = new MemoryStream();
        writer = new BinaryWriter(data);
    }

    private DataBlockEd(string type, string version, byte[] content)
    {
        this.type = type;
        this.version = version;
        data = new MemoryStream(content, false);
        reader = new BinaryReader(data);
    }

    /// <summary>
    /// Gets the type of the block, the key of the block in the serialized world.
    /// </summary>
    public string Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Gets the version of the block's content.
    /// </summary>
    public string Version
    {
        get
        {
            return version;
        }
    }

    /// <summary>
    /// Gets the writer for the content of a new block (null for a block that was read).
    /// </summary>
    public BinaryWriter Writer
    {
        get
        {
            return writer;
        }
    }

    /// <summary>
    /// Gets the reader for the content of a block that was read (null for a new block).
    /// </summary>
    public BinaryReader Reader
    {
        get
        {
            return reader;
        }
    }

    /// <summary>
    /// Writes the block to the stream: type, version, content length and content.
    /// </summary>
    public void Save(Stream stream)
    {
        if (stream == null)
            throw new ArgumentNullException("stream", "stream is null.");

        byte[] content = data.ToArray();

        BinaryWriter target = new BinaryWriter(stream);
        target.Write(type);
        target.Write(version);
        target.Write(content.Length);
        target.Write(content);
        target.Flush();
    }

    /// <summary>
    /// Reads blockCount blocks from the stream.
    /// </summary>
    public static List<DataBlockEd> ReadBlocks(Stream stream, int blockCount)
    {
        return ReadBlocks(stream, blockCount, null);
    }

    /// <summary>
    /// Reads blockCount blocks from the stream and keeps those of the types in blockTypes (all of them if it is
    /// null); the others are skipped.
    /// </summary>
    public static List<DataBlockEd> ReadBlocks(Stream stream, int blockCount, List<string> blockTypes)
    {
        if (stream == null)
            throw new ArgumentNullException("stream", "stream is null.");

        BinaryReader source = new BinaryReader(stream);
        List<DataBlockEd> blocks = new List<DataBlockEd>(blockCount);

        for (int i = 0; i < blockCount; i++)
        {
            string type = source.ReadString();
            string version = source.ReadString();
            int length = source.ReadInt32();
            byte[] content = source.ReadBytes(length);

            if (blockTypes == null || blockTypes.Contains(type))
                blocks.Add(new DataBlockEd(type, version, content));
        }

        return blocks;
    }
}
