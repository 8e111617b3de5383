/*
 * Runs the Web API configuration once at startup. After each request is mapped to a handler, any
 * asynchronous handler without the session marker is replaced by a wrapper that has the marker and
 * passes every call through.
 */
using System;
using System.Web;
using System.Web.Http;
using System.Web.SessionState;

namespace WebApi
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }

        /// <summary>
        /// No Mono, SetSessionStateBehavior não dá sessão ao Web API: o handler é envolvido por um que pede a sessão.
        /// </summary>
        protected void Application_PostMapRequestHandler(object sender, EventArgs e)
        {
            // This event fires after the handler is chosen and before session state is acquired,
            // so the marker on the wrapper decides whether the session loads. Synchronous handlers
            // and handlers that already have the marker are left unchanged.
            if (Context.Handler is IHttpAsyncHandler handler && !(handler is IRequiresSessionState))
                Context.Handler = new HandlerComSessao(handler);
        }

        private class HandlerComSessao : IHttpAsyncHandler, IRequiresSessionState
        {
            private readonly IHttpAsyncHandler original;

            public HandlerComSessao(IHttpAsyncHandler original)
            {
                this.original = original;
            }

            public bool IsReusable => original.IsReusable;

            public void ProcessRequest(HttpContext context) => original.ProcessRequest(context);

            public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, object extraData) => original.BeginProcessRequest(context, cb, extraData);

            public void EndProcessRequest(IAsyncResult result) => original.EndProcessRequest(result);
        }
    }
}
