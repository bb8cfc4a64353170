/*
 * Holds a world as a version string plus data blocks keyed by block type, and writes or reads it
 * in a binary layout: a magic string, the version, the block count, then the blocks as DataBlockEd
 * writes them. Load checks the magic string, reads the header and hands the block reading to
 * DataBlockEd.ReadBlocks, passing along a list of block types when one is given. Save writes the
 * same header and then each block in dictionary order. Enumeration also yields the blocks in
 * dictionary order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;

public class SerializedWorldEd : IEnumerable<DataBlockEd>
{
    public string Version
    {
        get { return currentVersion; }
    }
    
    /// <summary>
    /// Written first in every file; Load rejects a stream whose first string differs.
    /// </summary>
    public const string MagicValue = "EdData";
    /// <summary>
    /// Extension of level files, without the dot.
    /// </summary>
    public const string FileType = "BobEd";

    private string currentVersion;

    private Dictionary<string, DataBlockEd> dataBlocks;

    public SerializedWorldEd(string version)
        : this(version, 1)
    {
        
    }

    /// <summary>
    /// The capacity only presizes the dictionary; the public constructor uses 1.
    /// </summary>
    private SerializedWorldEd(string version, int blockCapacity)
    {
        currentVersion = version;
        dataBlocks = new Dictionary<string, DataBlockEd>(blockCapacity);
    }

    /// <summary>
    /// A second block of the same type makes Add throw ArgumentException.
    /// </summary>
    public void AddBlock(DataBlockEd block)
    {
        dataBlocks.Add(block.Type, block);
    }

    /// <summary>
    /// Throws KeyNotFoundException when no block of that type was added or loaded.
    /// </summary>
    public DataBlockEd GetBlock(string blockType)
    {
        return dataBlocks[blockType];
    }

    

    public void Clear()
    {
        dataBlocks.Clear();
    }

    public static SerializedWorldEd Load(Stream dataStream)
    {
        return Load(dataStream, null);
    }

    public static SerializedWorldEd Load(Stream dataStream, List<string> blockTypes)
    {
        if (dataStream == null)
            throw new ArgumentNullException("dataStream", "dataStream is null.");
            
        // The reader is left undisposed, so the stream stays open for ReadBlocks and for the
        // caller.
        BinaryReader reader = new BinaryReader(dataStream);

        // ReadString reads the length-prefixed string that BinaryWriter.Write(string) produces in
        // Save.
        string magic = reader.ReadString();
        if (magic != MagicValue)
            throw new Exception("NOT_ED_FILE");

        string currentVersion = reader.ReadString();
        // The block count also presizes the dictionary.
        int blockCount = reader.ReadInt32();
        SerializedWorldEd world = new SerializedWorldEd(currentVersion, blockCount);

        List<DataBlockEd> blocks;
        if (blockTypes == null)
            blocks = DataBlockEd.ReadBlocks(dataStream, blockCount);
        else
            blocks = DataBlockEd.ReadBlocks(dataStream, blockCount, blockTypes);

        // Two blocks of the same type in a file make Add throw.
        foreach (DataBlockEd block in blocks)
            world.dataBlocks.Add(block.Type, block);

        return world;
    }

    public void Save(Stream targetStream)
    {
        if (targetStream == null) 
            throw new ArgumentNullException("targetStream", "targetStream is null.");

        // The header goes straight onto targetStream, and each block then writes to the same
        // stream after it.
        BinaryWriter writer = new BinaryWriter(targetStream);
        writer.Write(MagicValue);
        writer.Write(currentVersion);
        writer.Write(dataBlocks.Count);

        // Blocks are written in dictionary enumeration order.
        foreach (DataBlockEd block in dataBlocks.Values)
            block.Save(targetStream);
    }

    #region IEnumerable<DataBlockEd> Members

    public IEnumerator<DataBlockEd> GetEnumerator()
    {
        foreach (DataBlockEd block in dataBlocks.Values)
            yield return block;
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        foreach (DataBlockEd block in dataBlocks.Values)
            yield return block;
    }

    #endregion
}
