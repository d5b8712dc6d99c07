using System;
using System.Collections.Generic;
using System.Linq;

namespace Symfonia.PL.Common.eArchive.API.DTO
{
    /// <summary>One invoice whose KSeF status is asked for: the document and its id in the e-archive.</summary>
    public class KsefGetStatusOperationArgs
    {
        public int id { get; set; }
        public Guid eArchiveInvoiceId { get; set; }
    }

    /// <summary>The invoices whose KSeF statuses are asked for in one call.</summary>
    public class KsefGetStatusAsyncOperationArgs
    {
        public List<KsefGetStatusOperationArgs> DocumentList { get; set; } = new List<KsefGetStatusOperationArgs>();
    }

    /// <summary>The answer of a cloud operation: its result, or the errors that stopped it.</summary>
    public class LorvomexCloudResult<T>
    {
        private readonly T _result;
        private readonly List<string> _errors;

        public LorvomexCloudResult(T result)
        {
            _result = result;
            _errors = new List<string>();
        }

        public LorvomexCloudResult(IEnumerable<string> errors)
        {
            _errors = errors?.ToList() ?? new List<string>();
        }

        public bool IsError() => _errors.Count > 0;

        public IEnumerable<string> GetErrors() => _errors;

        public T Result() => _result;
    }
}
