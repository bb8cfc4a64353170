using System;
using System.IO;

/// <summary>
/// Version 0.1 metadata layout. Name and description are length-prefixed strings, available parts
/// is an Int32, and the silver and gold times are Int64 tick counts.
/// </summary>
public class MetaDataBlockSerializer_0_1 : IMetaDataBlockSerializerEd
{
    public MetaDataBlockSerializer_0_1()
	{
	}

    public override string Version
    {
        get
        {
            return "0.1";
        }
    }

    public override void Save(SerializedWorldEd serializedWorld, CustomLevelMetaData metaData)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        if (metaData == null) {
            throw new ArgumentNullException("metaData", "metaData is null.");
        }

        // Create the data block.
        DataBlockEd dataBlock = new DataBlockEd(BlockType, Version);

        // Get the writer for writing the content of the data block.
        BinaryWriter writer = dataBlock.Writer;

        // Write the content.
        writer.Write(metaData.DisplayName);
        // Both strings must be non-null, because BinaryWriter throws ArgumentNullException on a
        // null string.
        writer.Write(metaData.Description);
        // Stored as the enum's Int32 value, so renumbering ShipParts changes the meaning of
        // existing files.
        writer.Write((int)metaData.AvailableParts);
        // Ticks keep the full TimeSpan precision. One second is 10,000,000 ticks.
        writer.Write(metaData.SilverTime.Ticks);
        writer.Write(metaData.GoldTime.Ticks);

        // Add the data block to the world.
        serializedWorld.AddBlock(dataBlock);
    }

    public override CustomLevelMetaData Load(SerializedWorldEd serializedWorld)
    {
        if (serializedWorld == null) {
            throw new ArgumentNullException("serializedWorld", "serializedWorld is null.");
        }

        // Get the block.
        DataBlockEd dataBlock = serializedWorld.GetBlock(BlockType);

        // Make sure we have a version that we support.
        if (dataBlock.Version != Version) {
            throw new InvalidOperationException("Expected version " + Version + " of block type "
                + BlockType + ", but found version " + dataBlock.Version + ".");
        }

        // Get the reader for reading the content of the data block.
        BinaryReader reader = dataBlock.Reader;

        // Read the content.
        string displayName = reader.ReadString();
        string description = reader.ReadString();
        // Any Int32 is cast to ShipParts without validation, so unknown values pass through.
        ShipParts availableParts = (ShipParts)reader.ReadInt32();
        long silverTimeTicks = reader.ReadInt64();
        // The read order must match Save exactly. The two null constructor arguments are not
        // stored in this block version.
        long goldTimeTicks = reader.ReadInt64();

        // Create an return the data.
        return new CustomLevelMetaData(displayName, description, availableParts, null, null,
                TimeSpan.FromTicks(silverTimeTicks), TimeSpan.FromTicks(goldTimeTicks));
    }
}
