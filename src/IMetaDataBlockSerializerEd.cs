/*
 * Base for versioned meta-data block serializers: each subclass reports its Version and saves or
 * loads CustomLevelMetaData as a MetaData block.
 */
using System;

public abstract class IMetaDataBlockSerializerEd
{
    public static string BlockType
    {
        get
        {
            return "MetaData";
        }
    }

    public abstract string Version
    {
        get;
    }

    public abstract void Save(SerializedWorldEd serializedWorld, CustomLevelMetaData metaData);
    public abstract CustomLevelMetaData Load(SerializedWorldEd serializedWorld);
}
