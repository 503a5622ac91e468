/*
 * Exception that carries a ConsentState; the shorter constructors chain to the full one, passing
 * null for a missing message and inner exception.
 */
using System;

namespace Model.Consent
{
    public class ConsentException : Exception
    {
        ConsentState state;

        public ConsentException(ConsentState type)
            : this(type, null)
        { }

        public ConsentException(ConsentState type, string message)
            : this(type, message, null)
        { }

        public ConsentException(ConsentState type, string message, Exception inner)
            : base(message, inner)
        {
            this.state = type;
        }

        /// <summary>
        /// The private setter means State can only be given through a constructor from outside the
        /// class.
        /// </summary>
        public ConsentState State 
        {
            get { return this.state; }
            private set { this.state = value; } 
        }
    }
}
