/*
 * Text feature that reports the money type, is right aligned, and is left out of filtering and
 * searching.
 */
namespace PrilaDex
{
    public abstract class SimpleMoneyFeature : SimpleTextFeature
    {
        public override ListedDetailedElementFeatureType FeatureType { get { return ListedDetailedElementFeatureType.money; } }
        public override bool Filterable { get { return false; } }
        public override bool Searchable { get { return false; } }
        public override TextAlignment TextAlign { get { return TextAlignment.Right; } }
    }
}
