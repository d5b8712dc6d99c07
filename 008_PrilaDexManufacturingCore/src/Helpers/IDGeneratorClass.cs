/*
 * Hands out per-table sequential integer numbers, stored in the ProductionDocsID table with one
 * row per TableName holding the last number issued. The class keeps one static XPO session on the
 * default data layer, and the static constructor opens it. GenerateID opens the session again if
 * it is null, increments and saves the row, then disconnects and clears the session. As a result,
 * each call after the first opens a new session.
 */
using DevExpress.Xpo.DB;
using DevExpress.Xpo;
using PrilaDex.Manufacturing.Core.BaseObjects;
using DevExpress.Data.Filtering;
using PrilaDex.Manufacturing.Core.SystemObjects;
using DevExpress.Xpo.Metadata;
using PrilaDex.Manufacturing.Module.Helpers;


namespace PrilaDex.Manufacturing.Core.Helpers
{
    [Persistent("ProductionDocsID")]
    [OptimisticLocking(false)]
    public class IDGeneratorClass : XPBaseObject
    {
        [Persistent("Key"), Key(true)]
        public int Key; //--klucz, inkrementarny w tej tabelce wykorzystywany tylko wewnętrznie    
        public int LastGeneratedID; // ostatnio używany znaczący numer dokumentu

        public string TableName; // nazwa tabele, dla której generowany jest numer wewnętrzny

        private static Session generatorSession;
        
        public static void AfterSessionConnected()
        {
            // Uses XpoDefault.DataLayer, so it must already be configured before this runs.
            generatorSession = new Session(XpoDefault.DataLayer);
            generatorSession.Connect();
        }

        public static void AfterSessionDisconnected()
        {
            generatorSession.Disconnect();
            generatorSession = null;
        }

        /// <summary>
        /// Runs on first use of the class and opens the shared session before any GenerateID call.
        /// </summary>
        static IDGeneratorClass()
        {
            AfterSessionConnected();
        }

        public IDGeneratorClass(Session session)
			: base(session)
        {
        }

        public static int GenerateID(string tableName)
        {
            IDGeneratorClass idGenerator = null;
            // A previous GenerateID call leaves the session null, so this opens a fresh session.
            if (generatorSession == null)
            {
                AfterSessionConnected();
            }

            idGenerator = (IDGeneratorClass)generatorSession.FindObject(typeof(IDGeneratorClass), new BinaryOperator("TableName", tableName));
            // An unknown table name gets a new row whose counter starts at 0, so the first number
            // issued is 1.
            if (idGenerator == null)
            {
                idGenerator = new IDGeneratorClass(generatorSession);
                idGenerator.TableName = tableName;
            }
            // For example, a stored value of 41 is saved as 42 and 42 is returned.
            idGenerator.LastGeneratedID = idGenerator.LastGeneratedID + 1;
            idGenerator.Save();

            // The session is closed after every call. The returned value is read from the object
            // still in memory.
            AfterSessionDisconnected();
            return idGenerator.LastGeneratedID;
        }
    }
}
