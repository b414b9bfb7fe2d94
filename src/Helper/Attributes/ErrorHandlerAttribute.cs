/*
 * Exception filter that sorts an unhandled exception by its exact type into a title, message and
 * redirect target, and builds a description from the user, action and exception details. Ajax
 * requests get a JSON object the client can use to show the error or move to login. Other requests
 * are redirected. The exception is then marked handled.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Security;
using System.Web;
using System.Web.Mvc;
using ICompliance.Helper.Exceptions;

namespace ICompliance.Helper.Attributes {
    public class ErrorHandlerAttribute : HandleErrorAttribute {
        public override void OnException(ExceptionContext filterContext) {
            // The base filter may set a ViewResult whose model is a HandleErrorInfo, but it can
            // also leave Result unset, hence the null-tolerant cast below.
            base.OnException(filterContext);

            var Result = filterContext.Result as ViewResult;
            String userName = HttpContext.Current.User.Identity.Name;

            String Description = String.Empty;
            String innerMessage = String.Empty;
            int? ticketId = null;

            #region Create Error Message and Error Code by exception instance
            String redirectToURL = String.Empty;
            String errorTitle = "Unexpected Error!";
            String errorMessage = String.Empty;
            bool isShowError = true;
            bool isLoginPage = false;
            bool isLayoutPage = true;

            // Exact type comparison, so a subclass of any of these exceptions falls to the last
            // branch.
            if( (filterContext.Exception.GetType() == typeof (AuthenticateException))) {
                innerMessage = filterContext.Exception.Message;
                // Relative path; the redirect and the JSON url both build on it.
                redirectToURL = "Account/Login";
                isLoginPage = true;
                isShowError = false;
                errorTitle = "";
            }else if(filterContext.Exception.GetType() == typeof(SecurityException)) {
                // innerMessage stays empty here, so the description below starts with ": " and the
                // Ajax reply uses this fixed message instead.
                errorTitle = "Security Alert!";
                errorMessage = "You do not have permission to access that function.";
            } else if(filterContext.Exception.GetType() == typeof(ValidationException)) {
                innerMessage = filterContext.Exception.Message;
            } else {
                innerMessage = filterContext.Exception.Message;
            }
            #endregion

            #region Target Information
            // A ViewResult from the base filter supplies action and controller names; otherwise
            // only the exception text is recorded.
            if(Result != null) {
                HandleErrorInfo model = Result.ViewData.Model as HandleErrorInfo;
                Description = string.Format("Current UserName: {0}, Action Name:{1}, Controller Name: {2}, Exception: {3}", userName, model.ActionName, model.ControllerName, innerMessage + model.Exception.ToString());
            } else {
                Description = innerMessage + ": " + filterContext.Exception.ToString();
            }
            #endregion

            if(!String.IsNullOrEmpty(Description)) {
                try {
                }catch(Exception) {
                }
            }

            //Request via ajax only.
            if(filterContext.HttpContext.Request.IsAjaxRequest()) {
                //message
                innerMessage = !String.IsNullOrEmpty(errorMessage) ? errorMessage : String.IsNullOrEmpty(redirectToURL) ? "An unexpected error has occurred.<br /><br />A ticket regarding this error has been logged with ID <b>" + ticketId + "</b>.<br /><br />Error Details: " + filterContext.Exception.Message : "";
                if(!isLayoutPage) {
                    innerMessage = "";
                    errorTitle = "";
                    isShowError = false;
                }

                // Message examples: AuthenticateException has a redirect URL and no errorMessage,
                // so message is empty and isLoginPage is "True"; SecurityException sends its fixed
                // permission text; any other exception sends the generic text with its own
                // Message. The flags go out as the strings "True" or "False".
                filterContext.Result = new JsonResult {
                    JsonRequestBehavior = JsonRequestBehavior.AllowGet,
                    Data = new {
                        url = redirectToURL,
                        title = errorTitle,
                        message = innerMessage,
                        isShowError = isShowError.ToString(),
                        isLoginPage = isLoginPage.ToString(),
                        width = 400,
                        height = 500
                    }
                };
            } else {
                // For AuthenticateException this is "/Account/Login"; for every other type
                // redirectToURL is empty, giving "/".
                filterContext.Result = new RedirectResult("/" + redirectToURL );
            }
            // Marks the exception handled so the framework does not process it further after this
            // filter.
            filterContext.ExceptionHandled = true;
            filterContext.Exception = null;
        }
    }
}
