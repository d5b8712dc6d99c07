/*
 * Holds one user's UI layout settings: bar sizes plus a detail-pane ratio per document type. The
 * ratios live in a dictionary that is not XML-serialized. Before serialization,
 * PrepareSerialization copies the dictionary into the public list, and ResetList clears that list
 * afterwards. After deserialization, AfterDeserialization rebuilds the dictionary from the list
 * and empties the list.
 */
using System;
using System.Collections.Generic;
using Symfonia.Common.Defs;

namespace PrilaDex.Tools
{
    [Serializable]
    public class UIUserSettings
    {

        Guid userId;
        float buttonBarHeight;
        float leftBarWidth;
        public List<DataItem<Guid, float>> documentDetailsHeightList;
        
        [System.Xml.Serialization.XmlIgnore]
        Dictionary<Guid, float> documentDetailsHeight;

        #region public properties
        public Guid UserId
        {
            get
            {
                return userId;
            }
            set
            {
                userId = value;
            }
        }
        public float ButtonBarHeight
        {
            get
            {
                return this.buttonBarHeight;
            }
            set
            {
                this.buttonBarHeight = value;
            }
        }
        public float LeftBarWidth
        {
            get
            {
                return this.leftBarWidth;
            }
            set
            {
                this.leftBarWidth = value;
            }
        }
        #endregion

        public UIUserSettings()
        {
            // A new instance is bound to the Guid of the currently logged-in user.
            this.userId = CurrentLoginData.UserId.GuidId;
            this.documentDetailsHeight = new Dictionary<Guid, float>();
            this.documentDetailsHeightList = new List<DataItem<Guid, float>>();
        }

        internal float GetDocumentDetailsRatio(Guid documentTypeGuid)
        {
            if (this.documentDetailsHeight.ContainsKey(documentTypeGuid))
            {
                return this.documentDetailsHeight[documentTypeGuid];
            }
            // -1 means that no ratio is stored for this document type.
            return -1.0F;
        }


        internal void SetDocumentDetailsRatio(Guid documentTypeGuid, float ratio)
        {
            if (this.documentDetailsHeight.ContainsKey(documentTypeGuid))
            {
                this.documentDetailsHeight[documentTypeGuid] = ratio;
            }
            else
            {
                this.documentDetailsHeight.Add(documentTypeGuid, ratio);
            }
        }

        /// <summary>
        /// Appends to the list without clearing it, so ResetList must run between two
        /// serializations; otherwise entries are repeated. AfterDeserialization would then keep
        /// only the first of each repeated key.
        /// </summary>
        internal void PrepareSerialization()
        {
            if (documentDetailsHeight != null)
            {
                foreach (KeyValuePair<Guid, float> keyValuePair in documentDetailsHeight)
                {
                    documentDetailsHeightList.Add(new DataItem<Guid, float>(keyValuePair.Key, keyValuePair.Value));
                }
            }
        }
        internal void ResetList()
        {
            documentDetailsHeightList.Clear();
        }
        internal void AfterDeserialization()
        {
            if (documentDetailsHeightList != null)
            {
                documentDetailsHeight = new Dictionary<Guid, float>();
                foreach (DataItem<Guid, float> item in documentDetailsHeightList)
                {
                    // A duplicate key in the list keeps its first value instead of throwing.
                    if (!documentDetailsHeight.ContainsKey(item.Key))
                    {
                        documentDetailsHeight.Add(item.Key, item.Value);
                    }
                }
                // Once the list is cleared, the dictionary is the only copy of the ratios until
                // the next PrepareSerialization.
                documentDetailsHeightList.Clear();
            }
        }
    }
}
