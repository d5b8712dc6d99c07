using System;

namespace Symfonia.Common.DAL
{
    /// <summary>An error of the data-access layer.</summary>
    public class DALException : Exception
    {
        public DALException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    /// <summary>The SQL Server is of a version the program does not support.</summary>
    public class DALNotSupportedServerVersionException : DALException
    {
        public DALNotSupportedServerVersionException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A connection parameter of the data-access plug-in is wrong: the server ("SQLServer") cannot be
    /// reached, or a login ("UserName", "SAUser") is refused.
    /// </summary>
    public class DALPluginParameterIncorrectException : DALException
    {
        public DALPluginParameterIncorrectException(string paramName, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ParamName = paramName;
        }

        public string ParamName { get; }
    }
}
