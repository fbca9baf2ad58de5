// Stand-in for the LZMA SDK's SevenZip.CoderPropID, the property ids that
// src/SevenZip/Interfaces.cs (ISetCoderProperties) names; nothing in the game sets a property.
namespace SevenZip
{
    public enum CoderPropID
    {
    }
}
