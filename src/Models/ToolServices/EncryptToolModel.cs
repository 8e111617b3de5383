/*
 * Input for an encryption tool: an array of strings to process.
 */
using WebApi.Helpers.CustomAttributes;

namespace WebApi.Models.ToolServices
{
    public class EncryptToolModel
    {
        private string[] _values;

        #region GET/SET

        /// <summary>
        /// ListRequired with the argument true is a project attribute, and its rule for this array
        /// is defined in that attribute class.
        /// </summary>
        [ListRequired(true)]
        public string[] Values
        {
            get
            {
                return _values;
            }

            set
            {
                _values = value;
            }
        }

        #endregion
    }
}
