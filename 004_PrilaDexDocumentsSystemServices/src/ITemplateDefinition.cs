/*
 * Describes a stored template by kind and name, with its content exposed as a stream alongside
 * content type, size and version. Id, kind, the predefined and default flags, size and version are
 * read-only; name, description, active flag and content can be set.
 */
using System;
using System.IO;
using Symfonia.Common.Defs;

namespace PrilaDex.DocumentsSystem.Services
{
    /// <summary>
    /// Definicja szablonu.
    /// </summary>
    public interface ITemplateDefinition
    {
        IIdentifier Id { get; }

        TemplateType Type { get; }

        string Name { get; set; }

        string Description { get; set; }

        bool Predefined { get; }

        bool Default { get; }

        bool Active { get; set; }

        string ContentType { get; set; }

        Stream Content { get; set; }

        long ContentSize { get; }

        int Version { get; }
    }
}
