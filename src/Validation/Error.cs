/*
 * Holds one validation message whose setter keeps the error flag and the display colour in step
 * with the text.
 */
namespace TelviRa.Validation
{
    public class Error
    {
        public Error( bool has_error, string message)
        {
            this.has_error = has_error;
            this.message = message;
        }

        public bool has_error { get; set; }

        private string _message;
        public string message { 
            get { return _message; } 
            set 
            {
                _message = value;
                // Any non-empty text, null included, marks an error in red, so Error(true, "")
                // ends with has_error false.
                if (_message != "")
                {
                    has_error = true;
                    error_color = "Red";
                }
                else
                {
                    has_error = false;
                    error_color = "Black";
                }
            } 
        }


        public string error_color { get; set; } = "Black";
    }
}
