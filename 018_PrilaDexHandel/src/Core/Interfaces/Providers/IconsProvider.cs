/*
 * Builds a lookup from price-type code to icon image once, using a loader the caller passes in. A
 * fixed private map pairs each code with an icon resource key. Initialize runs that map through
 * the loader and stores the results in the public AvailablePriceTypeIcons dictionary. Until
 * Initialize has run, that dictionary is null, so any reader has to come after the first call.
 * Later calls do nothing, whatever loader they pass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace PrilaDex.Handel.Core.Interfaces.Providers
{
    /// <summary>
    /// All state is static and shared across the process. The public field can also be assigned
    /// from outside, and setting it back to null makes the next Initialize call rebuild it.
    /// </summary>
    public static class IconsProvider
    {
        /// <summary>
        /// Dostępne ikony typu cen
        /// </summary>
        public static Dictionary<string, DrawingImage> AvailablePriceTypeIcons = null;

        /// <summary>
        /// Dostępne ikony typu cen
        /// </summary>
        private static readonly  Dictionary<string, string> IconsForPriceTypes = new Dictionary<string, string>
                                   {
                                       {
                                           "A",
                                           "PriceGroupAIcon"
                                       },
                                       {
                                           "B",
                                           "PriceGroupBIcon"
                                       },
                                       {
                                           "C",
                                           "PriceGroupCIcon"
                                       },
                                       {
                                           "D",
                                           "PriceGroupDIcon"
                                       },
                                       {
                                           "E",
                                           "PriceGroupEIcon"
                                       },
                                       {
                                           "F",
                                           "PriceGroupFIcon"
                                       },
                                       {
                                           "G",
                                           "PriceGroupGIcon"
                                       },
                                       {
                                           "H",
                                           "PriceGroupHIcon"
                                       },
                                       {
                                           "I",
                                           "PriceGroupIIcon"
                                       },
                                       {
                                           "J",
                                           "PriceGroupJIcon"
                                       },
                                       {
                                           "K",
                                           "PriceGroupKIcon"
                                       },
                                       {
                                           "L",
                                           "PriceGroupLIcon"
                                       },
                                       {
                                           "M",
                                           "PriceGroupMIcon"
                                       },
                                       {
                                           "N",
                                           "PriceGroupNIcon"
                                       },
                                       {
                                           "O",
                                           "PriceGroupOIcon"
                                       },
                                       {
                                           "P",
                                           "PriceGroupPIcon"
                                       },
                                       {
                                           "Q",
                                           "PriceGroupQIcon"
                                       },
                                       {
                                           "R",
                                           "PriceGroupRIcon"
                                       },
                                       {
                                           "S",
                                           "PriceGroupSIcon"
                                       },
                                       {
                                           "T",
                                           "PriceGroupTIcon"
                                       },
                                       {
                                           "5",
                                           "PriceGroupIndividualIcon"
                                       },
                                       {
                                           "0",
                                           "PriceGroupUserIcon"
                                       }
                                   };

        /// <summary>
        /// getIconMethod receives each resource key, for example PriceGroupAIcon for code A, and
        /// its result is stored as given, even if that result is null. The map holds 22 codes: the
        /// letters A to T, plus 5 and 0.
        /// </summary>
        public static void Initialize(Func<string, DrawingImage> getIconMethod)
        {
            // This null check is the only guard. Once the first call has filled the dictionary, a
            // second call with a different loader returns here and the first images are kept.
            if (AvailablePriceTypeIcons != null)
                return;

            // The dictionary is assigned to the field before it is filled. If the loader throws
            // partway, the field stays non-null with only the entries added so far, and later
            // calls return without retrying.
            AvailablePriceTypeIcons = new Dictionary<string, DrawingImage>();
            foreach (KeyValuePair<string, string> keyPair in IconsForPriceTypes)
            {
                // Called once per map entry; an exception from the loader escapes Initialize.
                DrawingImage image = getIconMethod(keyPair.Value);
                // Add never meets a duplicate key here, because the keys come from the map's own
                // unique keys into a fresh dictionary.
                AvailablePriceTypeIcons.Add(keyPair.Key, image);
            }
        }
    }
}
