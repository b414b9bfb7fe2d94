/*
 * Application exception signalling an authentication failure; ErrorHandler matches its exact type
 * to send the user to login.
 */
using System;
using System.Web;

namespace ICompliance.Helper.Exceptions {
    public class AuthenticateException : ApplicationException {
        private String _Message {
            get;
            set;
        }

        public override String Message {
            get {
                // Null or empty text falls back to the base default message.
                return String.IsNullOrEmpty(this._Message) ? base.Message : this._Message;
            }
        }

        public AuthenticateException(String message = null) {
            this._Message = message;
        }
    }
}
