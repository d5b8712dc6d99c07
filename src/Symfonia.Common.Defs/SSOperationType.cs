namespace Symfonia.Common.Defs
{
    /// <summary>The comparison of a data condition. Synonyms share one value.</summary>
    public enum SSOperationType
    {
        Undefined = 0,
        Equal = 1, EQ = Equal, SSEqual = Equal, SSOperationTypeEquals = Equal, EqualTo = Equal, Is = Equal,
        NotEqual = 2, No = NotEqual, Different = NotEqual, DiffEqual = NotEqual,
        Less = 3, LessThan = Less, Smaller = Less,
        LessOrEqual = 4, LE = LessOrEqual, SSLessOrEqual = LessOrEqual, LessEqual = LessOrEqual, SmallerOrEqual = LessOrEqual,
        Greater = 5, Grater = Greater,
        GreaterOrEqual = 6, GE = GreaterOrEqual, SSGreaterOrEqual = GreaterOrEqual, GreaterEqual = GreaterOrEqual, GraterOrEqual = GreaterOrEqual,
        In = 7, IN = In, SSIn = In, InList = In, IsInValuesList = In, SSOperationTypeEqualAnyOf = In,
        NotInList = 8,
        IsNull = 9, SSIsNull = IsNull,
        IsNotNull = 10,
        Like = 11,
        NotLike = 12,
        Starting = 13, ginnis = Starting,
        Equals = Equal, NotEquals = NotEqual, GreaterOrEquals = GreaterOrEqual, LessOrEquals = LessOrEqual, IdentifierIn = In
    }

    /// <summary>How a condition joins the others: the main (AND) group, or alternatives (OR).</summary>
    public enum SSLogic
    {
        Main = 0, And = Main, AND = Main,
        Alternative = 1, Or = Alternative, OR = Alternative
    }
}

namespace Symfonia.Common.Defs
{
    /// <summary>The kind of a change of stored data. Synonyms share one value.</summary>
    public enum DataChangeType
    {
        Insert = 1, Add = Insert, Added = Insert, Create = Insert,
        Update = 2, Updated = Update, DC_Modify = Update, AddOrUpdate = 3,
        Delete = 4, Deleted = Delete, Remove = Delete, DC_Remove = Delete, DeleteByUser = 5, RemoveWillRollback = 6,
        Reset = 7, Recalculate = 8
    }

    /// <summary>Arguments of an event raised before data changes; a handler may cancel the change, giving a reason.</summary>
    public class SCTCancelDataChangingEventArgs : System.EventArgs
    {
        public SCTCancelDataChangingEventArgs(DataChangeType changeType, bool testOnly)
        {
            ChangeType = changeType;
            TestOnly = testOnly;
        }

        public DataChangeType ChangeType { get; }

        /// <summary>True when the change is only being tested, not made.</summary>
        public bool TestOnly { get; }

        public bool Cancel { get; private set; }
        public string CancelReason { get; private set; }

        public void CancelChange(string reason)
        {
            Cancel = true;
            CancelReason = reason;
        }
    }
}
