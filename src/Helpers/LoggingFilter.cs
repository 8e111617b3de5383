/*
 * Action filter with an empty pre-action hook and a post-action hook that only calls the base
 * implementation, so applying it changes nothing.
 */
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace WebApi.Helpers
{
    public class LoggingFilter : ActionFilterAttribute
    {
        public override void OnActionExecuting(HttpActionContext actionContext)
        {
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
