using System.Runtime.CompilerServices;

// The test project reaches the parts' internal helpers.
[assembly: InternalsVisibleTo("PrilaDex.Tests")]
