using System;

namespace PrilaDex.Puchatek.AppClient
{
    /// <summary>
    /// Sends a parameter with the client's requests for the time of the scope; the previous value (or none) comes back at its end.
    /// </summary>
    public sealed class ParameterScope : IDisposable
    {
        private readonly IPuchatekService _client;
        private readonly string _name;
        private readonly bool _had;
        private readonly object _previous;

        public ParameterScope(IPuchatekService client, string name, object value)
        {
            _client = client;
            _name = name;
            _had = client.Parameters.TryGetValue(name, out _previous);
            client.Parameters[name] = value;
        }

        public void Dispose()
        {
            if (_had) _client.Parameters[_name] = _previous;
            else _client.Parameters.Remove(_name);
        }
    }
}
