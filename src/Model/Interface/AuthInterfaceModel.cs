/*
 * Holds the fields of a registration form, checks them and sends them to the API. Each property
 * raises PropertyChanged under its own name so bound views update, and each input has a matching
 * error_ property that holds the message shown beside it. Validatea fills those error properties
 * and returns whether every check passed; Register then passes the current values to
 * data_reader.api.Register and returns its string result. The name setters store the form produced
 * by Tools.CapitalizeFirstLetter, so reading a name back can differ from what was typed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using TelviRa.Helper;
using TelviRa.Model.Api;
using TelviRa.ResX;

namespace TelviRa.Model.Interface
{
    public class AuthInterfaceModel : INotifyPropertyChanged
    {
        public ObservableCollection<APITeamModel> team_List { get; set; }
        /// <summary>
        /// Must be set before Register is called, since Register reaches the API through it; if it
        /// is null the task faults and the exception comes out of Result.
        /// </summary>
        public APIDataReader data_reader { get; set; }
        string _first_name;
        public string first_name
        {
            get
            {
                return _first_name;
            }
            set
            {
                // The stored value is whatever Tools.CapitalizeFirstLetter returns, not the raw
                // input, and the notification is raised after the field has changed.
                _first_name = Tools.CapitalizeFirstLetter(value);
                OnPropertyChanged("first_name");
            }
        }
        string _last_name;
        public string last_name
        {
            get
            {
                return _last_name;
            }
            set
            {
                // Same treatment as first_name: bindings read back the capitalized value, not the
                // text as entered.
                _last_name = Tools.CapitalizeFirstLetter(value);
                OnPropertyChanged("last_name");
            }
        }
        string _email;
        public string email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                OnPropertyChanged("email");
            }
        }
        string _password;
        public string password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged("password");
            }
        }
        /// <summary>
        /// Zero means no team has been chosen, and Validatea rejects it; zero is also the int
        /// default, so a new model starts with no team selected.
        /// </summary>
        int _team_id;
        public int team_id
        {
            get
            {
                return _team_id;
            }
            set
            {
                _team_id = value;
                OnPropertyChanged("team_id");
            }
        }

        string _password_veryfy;
        public string password_veryfy
        {
            get
            {
                return _password_veryfy;
            }
            set
            {
                _password_veryfy = value;
                OnPropertyChanged("password_veryfy");
            }
        }

        #region error msg properties 

        string _error_first_name;
        public string error_first_name
        {
            get
            {
                return _error_first_name;
            }
            set
            {
                _error_first_name = value;
                OnPropertyChanged("error_first_name");
            }
        }
        string _error_last_name;
        public string error_last_name
        {
            get
            {
                return _error_last_name;
            }
            set
            {
                _error_last_name = value;
                OnPropertyChanged("error_last_name");
            }
        }
        string _error_email;
        public string error_email
        {
            get
            {
                return _error_email;
            }
            set
            {
                _error_email = value;
                OnPropertyChanged("error_email");
            }
        }
        string _error_password;
        public string error_password
        {
            get
            {
                return _error_password;
            }
            set
            {
                _error_password = value;
                OnPropertyChanged("error_password");
            }
        }
        string _error_team_id;
        public string error_team_id
        {
            get
            {
                return _error_team_id;
            }
            set
            {
                _error_team_id = value;
                OnPropertyChanged("error_team_id");
            }
        }
        string _error_password_veryfy;
        public string error_password_veryfy
        {
            get
            {
                return _error_password_veryfy;
            }
            set
            {
                _error_password_veryfy = value;
                OnPropertyChanged("error_password_veryfy");
            }
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when at least one handler is attached; with no subscribers
        /// the change passes silently.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public AuthInterfaceModel()
        { }

        /// <summary>
        /// Runs the API call on the thread pool and waits on Result, so the caller is blocked until
        /// the server answers, and an exception from the call arrives wrapped in an
        /// AggregateException. The field values are read when the task runs, so call Validatea
        /// first and leave the fields unchanged until this returns.
        /// </summary>
        public string Register()
        {
            return Task.Run(async () =>
            {
                return await data_reader.api.Register(first_name, last_name, email, password, password_veryfy, team_id);
            }).Result;
        }

        /// <summary>
        /// The checks run one after another without stopping at the first failure, so every field's
        /// message appears at once; the result is true only if no check set isvalid to false.
        /// </summary>
        public bool Validatea()
        {
            // Clearing first removes messages left from an earlier run, so a field corrected since
            // then no longer shows an error.
            error_first_name = "";
            error_last_name = "";
            error_email = "";
            error_team_id = "";
            error_password = "";
            error_password_veryfy = "";
            bool isvalid = true;
            if (string.IsNullOrEmpty(first_name))
            {
                
                error_first_name = AppResources.ResourceManager.GetString("AM_LBL_Missing_First_Name");
                isvalid = false;
            }
            if (string.IsNullOrEmpty(last_name))
            {
                error_last_name = AppResources.ResourceManager.GetString("AM_LBL_Missing_Last_Name");
                isvalid = false;
            }
            if (string.IsNullOrEmpty(email))
            {
                error_email = AppResources.ResourceManager.GetString("AM_LBL_Missing_Email");
                isvalid = false;
            }
            // Only reached for a non-empty email, so the missing and invalid messages never both
            // apply to one value; whether the format is accepted is decided by Tools.IsValidEmail.
            if (!string.IsNullOrEmpty(email) && Tools.IsValidEmail(email) == false)
            {
                error_email = AppResources.ResourceManager.GetString("AM_LBL_Invalid_Email");
                isvalid = false;
            }
            // Zero is the no-team value, so any nonzero id passes here without a check against
            // team_List.
            if (team_id == 0)
            {
                error_team_id = AppResources.ResourceManager.GetString("AM_LBL_Select_Team");
                isvalid = false;
            }
            if (string.IsNullOrEmpty(password))
            {
                error_password = AppResources.ResourceManager.GetString("AM_LBL_Missing_Password");
                isvalid = false;
            }
            // Same pattern as email: the rule check runs only on a non-empty password, and the
            // verdict comes from Tools.ValidatePassword.
            if (!string.IsNullOrEmpty(password) && Tools.ValidatePassword(password) == false)
            {

                error_password = AppResources.ResourceManager.GetString("AM_LBL_Min_Password_Req");
                isvalid = false;
            }
            // Plain string equality, case-sensitive: "Abc1" and "abc1" fail. Two nulls or two
            // empty strings count as equal and pass this check, leaving only the missing-password
            // message; null against an empty string counts as a mismatch.
            if (password_veryfy != password)
            {
                error_password_veryfy = AppResources.ResourceManager.GetString("AM_LBL_Password_Not_Match");
                isvalid = false;
            }
            return isvalid;
        }
    }
}
