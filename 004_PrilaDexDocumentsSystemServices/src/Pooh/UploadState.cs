/*
 * Tracks one upload to Poohadka. It holds the document id and time assigned after sending, the
 * finished and cancelled flags, and the result. It also holds progress and finish callbacks and a
 * limited flag, which are fixed at construction and have no setters. The remaining values have
 * public setters and are filled in by the code that performs the upload.
 */
namespace PrilaDex.DocumentsSystem.Services.Pooh
{
    using Symfonia.Common.Defs;
    using System;

    /// <summary>
    /// Reprezentuje klase opisujaca wynik wysylania plikow do Poohadki
    /// Przesyłanie wyciągu nie jest traktowane w sposób specjalny.
    /// </summary>
    public sealed class UploadState
    {
        #region private fields

        /// <summary>
        /// Id, time and result start as null and both flags start false until the upload code
        /// assigns them.
        /// </summary>
        private Guid? _id = null;
        private DateTime? _time = null;
        private bool _finished = false;
        private bool _cancelled = false;
        private IResult _result = null;
        private ProgresChangedAction _change;
        private FinishAction<IResult> _finish;
        private bool _limited;

        #endregion private fields

        /// <summary>
        /// Creates a state with no callbacks, so callers must check both actions for null before
        /// invoking them.
        /// </summary>
        public UploadState()
            : this(null, null, false)
        {
        }

        public UploadState(bool limited)
            : this(null, null, limited)
        {
        }

        public UploadState(ProgresChangedAction changedHandler, FinishAction<IResult> finishHandler)
            : this(changedHandler, finishHandler, false)
        {
        }

        /// <summary>
        /// Every other constructor chains here; both handlers may be null, and limited defaults to
        /// false.
        /// </summary>
        public UploadState(ProgresChangedAction changedHandler, FinishAction<IResult> finishHandler, bool limited)
        {
            _change = changedHandler;
            _finish = finishHandler;
            _limited = limited;
        }

        // Unikanlny identyfikator dokumentu nadany po przeslaniu dokumentu do Poohadki
        public Guid? PoohDocumentUUID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public DateTime? UploadTime
        {
            get
            {
                return _time;
            }
            set
            {
                _time = value;
            }
        }

        // Informacja czy upload skonczony
        public bool IsFinished
        {
            get
            {
                return _finished;
            }
            set
            {
                _finished = value;
            }
        }

        // Informacje czy upload anulowany
        public bool IsCanceled
        {
            get
            {
                return _cancelled;
            }
            set
            {
                _cancelled = value;
            }
        }

        /// <summary>
        /// Read-only after construction; only the constructor argument decides it.
        /// </summary>
        public bool IsLimited
        {
            get
            {
                return _limited;
            }
        }

        // Informacja o rezultacie uploada : Warning, Error lub Ok
        public IResult Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }

        /// <summary>
        /// The callbacks have getters only, so they cannot be swapped during an upload.
        /// </summary>
        public ProgresChangedAction UploadProgresChangedAction
        {
            get
            {
                return _change;
            }
        }
        public FinishAction<IResult> UploadFinishAction
        {
            get
            {
                return _finish;
            }
        }
    }
}
