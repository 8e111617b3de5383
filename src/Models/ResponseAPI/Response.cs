/*
 * Base for every API reply. Status starts false and Message starts empty, so a reply that nobody
 * marks reports failure with no text.
 */
namespace WebApi.Models.ResponseAPI
{
    public class Response
    {
        public bool Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        private bool _status = false;
        private string _message = string.Empty;
    }
}
