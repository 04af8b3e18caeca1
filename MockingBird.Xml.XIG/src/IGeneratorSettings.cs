/*
 * Declares the two generator tuning values that callers may read and set.
 */
namespace MockingBird.Xml.XIG
{
	public interface IGeneratorSettings
	{
		int ListLength { get; set; }
		int MaxThreshold { get; set; }
	}
}
