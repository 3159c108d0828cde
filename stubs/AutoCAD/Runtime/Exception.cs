// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Runtime.Exception and ErrorStatus.
namespace Autodesk.AutoCAD.Runtime
{
    public enum ErrorStatus
    {
        OK = 0, NotImplementedYet = 1, InvalidInput = 3, KeyNotFound = 34, DuplicateKey = 35, InvalidKey = 36,
        NullObjectId = 60, WasErased = 86, NotOpenForWrite = 84, InvalidOwnerObject = 95, DuplicateRecordName = 106,
        FileNotFound = 110, InvalidDwgVersion = 114, AlreadyInDb = 120, NotInDatabase = 129, NullObjectPointer = 138,
        WrongDatabase = 143, UnknownHandle = 197, NotThatKindOfClass = 124, LockViolation = 151, NoInputFiler = 137,
        CannotBeErasedByCaller = 148, InvalidDxfCode = 102, WrongObjectType = 132, UserBreak = 195, NoActiveTransactions = 172, OnLockedLayer = 33, RegappIdNotFound = 200, NotApplicable = 202, NullExtents = 203, InvalidIndex = 204, InvalidSymbolTableName = 205, UndefinedLineType = 206
    }

    public partial class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.NotImplementedYet) { }
        public Exception(ErrorStatus status) : this(status, status.ToString()) { }
        public Exception(ErrorStatus status, string message) : base(message) { ErrorStatus = status; }
        public ErrorStatus ErrorStatus { get; }
    }
}
