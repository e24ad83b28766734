/*
 * Declares the component's serializable exception types, all built on BaseException; two of them
 * carry only an optional message.
 */
using System;
using torneTec.SystemDesk.Core;
using torneTec.SystemDesk.Core.Exceptions;

namespace torneTec.SystemDesk.Components.RteGenerationController.Exceptions
{
    [Serializable]
    public class GeneralException : BaseException
    {
        public GeneralException()
        {
        }

        public GeneralException(string message)
            : base(message)
        {
        }
    }

    [Serializable]
    internal class RtePluginException : BaseException
    {
        /// <summary>
        /// The base message is taken from the raw message's text, and the raw message itself is
        /// kept in ErrorMessage for callers that need more than the text.
        /// </summary>
        public RtePluginException(RawMessage message)
            : base(message.GetMessageText())
        {
            ErrorMessage = message;
        }

        public RawMessage ErrorMessage { get; set; }
    }

    [Serializable]
    public class TLException : BaseException
    {
        public TLException()
        {
        }

        public TLException(string message)
            : base(message)
        {
        }
    }
}
