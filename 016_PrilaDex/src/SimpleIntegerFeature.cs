/*
 * Text feature that reports its type as integer.
 */
namespace PrilaDex
{
    public abstract class SimpleIntegerFeature: SimpleTextFeature
    {
        public override ListedDetailedElementFeatureType FeatureType { get { return ListedDetailedElementFeatureType.integer; } }
    }
}
