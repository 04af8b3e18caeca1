/*
 * Declares two read-write integer settings, ListLength and MaxThreshold, with no defaults or
 * limits.
 */
namespace MockingBird.Xml.XIG.Interfaces
{
    public interface IGeneratorSettings
    {
        int ListLength { get; set; }
        int MaxThreshold { get; set; }
    }
}
