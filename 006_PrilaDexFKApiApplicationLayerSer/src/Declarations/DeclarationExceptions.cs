using System;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations;
using PrilaDex.FK.Api.ApplicationLayer.Server.Declarations.Exceptions;

namespace PrilaDex.FK.Api.ApplicationLayer.Server.Declarations
{
    namespace Exceptions
    {
        /// <summary>
        /// Wyjątek pojawiający się w wyniku przekazania niepoprawnych argumentów do funkcji services
        /// </summary>
        public class InvalidArgumentException : DeclarationExceptionBase
        {
            /// <summary>
            /// This exception can only be built with an inner exception, so the cause of the bad
            /// argument always travels with it.
            /// </summary>
            public InvalidArgumentException(string message, Exception innerException) : base(message, innerException) { }
        }

        /// <summary>
        /// Wyjątek pojawiający się gdy nie udało się utworzyć klasy implementującej <see cref="IModelForEDeclaration"/>
        /// </summary>
        public class ModelForEDeclarationException : DeclarationExceptionBase
        {
            /// <summary>
            /// No inner exception is taken here, so only the message can explain why the model for
            /// the declaration could not be created.
            /// </summary>
            public ModelForEDeclarationException(string message) : base(message) { }
        }

        /// <summary>
        /// Wyjątek pojawiający się gdy nie udało się utworzyć implementacji interfejsu <see cref="IDataSerializer"/>.
        /// 
        /// Ten błąd najprawdopodobniej oznacza nieprawidłową konfigurację danego formatu jeżeli jest to format dostarczony przez pakiet SEDP.
        /// </summary>
        public class SerializerForEDeclarationException : DeclarationExceptionBase
        {
            /// <summary>
            /// The inner exception carries the reason the serializer could not be built, such as a
            /// format that was set up wrongly.
            /// </summary>
            public SerializerForEDeclarationException(string message, Exception innerException) : base(message, innerException) { }
        }

        /// <summary>
        /// Wyjątek pojawiający się w <see cref="ServicesAccessor"/> w wyniku błędów instancjonowania interfejsów <see cref="IModelForEDeclaration"/> i <see cref="IDataSerializer"/>
        /// </summary>
        /// <seealso cref="ModelForEDeclarationException"/>
        /// <seealso cref="SerializerForEDeclarationException"/>
        public class PluginForEDeclarationException : DeclarationExceptionBase
        {
            /// <summary>
            /// Use this overload when the plug-in failure was found by a check and not by catching
            /// another exception.
            /// </summary>
            public PluginForEDeclarationException(string message) : base(message) { }
            public PluginForEDeclarationException(string message, Exception innerException) : base(message, innerException) { }
        }

        /// <summary>
        /// Wyjątek pojawiający się w gdy nie udało się wypełnić pól ePodatników na podstawie danych dostarczonych w Prisma
        /// </summary>
        public class FillingInDeclarationFieldsException : DeclarationExceptionBase
        {
            /// <summary>
            /// Use this overload when a field is found to be unfillable by a check and no other
            /// exception was caught.
            /// </summary>
            public FillingInDeclarationFieldsException(string message) : base(message) { }
            public FillingInDeclarationFieldsException(string message, Exception innerException) : base(message, innerException) { }
        }
    }
}
