/*
 * Holds the list length and maximum threshold that the sample generator is configured with; a
 * stored zero counts as unset and reads back as a default.
 */
namespace MockingBird.Xml.XIG
{
	public class GeneratorSettings : IGeneratorSettings
	{
		const int DEFAULT_LIST_LENGTH = 3;
		const int DEFAULT_MAX_THRESHOLD = 5;

		private int listLength;
		private int maxThreshold;

		public int ListLength {
			get {
				// Setting ListLength to 0 reads back as 3.
				if (this.listLength == 0)
					return DEFAULT_LIST_LENGTH;
				else
					return this.listLength;
			}
			set { this.listLength = value; }
		}

		public int MaxThreshold {
			get {
				if (this.maxThreshold == 0)
					return DEFAULT_MAX_THRESHOLD;
				else
					return this.maxThreshold;
			}
			set { this.maxThreshold = value; }
		}

		public GeneratorSettings ()
		{
		}
	}
}
