/*
 * Holds a reserve match result for two teams: scores for up to five sets each, the team names and
 * free-text comments, with a change notification on every property. Load and Save move it into and
 * out of an XML file with XmlSerializer, which reads and writes these public properties. Failures
 * while deserializing or writing are reported to App Center Crashes and not rethrown, so Load
 * yields null and Save returns normally. Only a failure opening the file in Load reaches the
 * caller.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;
using Microsoft.AppCenter.Crashes;

namespace TelviRa.Model.Match.Reserve
{
    public class ReserveModel: INotifyPropertyChanged
    {
        #region Set Scores
        /// <summary>
        /// Scores are plain ints with no range check. A set that was not played keeps the default
        /// 0, and XmlSerializer leaves 0 for any score element absent from the file.
        /// </summary>
        int _home_set1_score;
        public int home_set1_score
        {
            get
            {
                return _home_set1_score;
            }
            set
            {
                _home_set1_score = value;
                OnPropertyChanged("home_set1_score");
            }
        }
        int _home_set2_score;
        public int home_set2_score
        {
            get
            {
                return _home_set2_score;
            }
            set
            {
                _home_set2_score = value;
                OnPropertyChanged("home_set2_score");
            }
        }
        int _home_set3_score;
        public int home_set3_score
        {
            get
            {
                return _home_set3_score;
            }
            set
            {
                _home_set3_score = value;
                OnPropertyChanged("home_set3_score");
            }
        }
        int _home_set4_score;
        public int home_set4_score
        {
            get
            {
                return _home_set4_score;
            }
            set
            {
                _home_set4_score = value;
                OnPropertyChanged("home_set4_score");
            }
        }
        int _home_set5_score;
        public int home_set5_score
        {
            get
            {
                return _home_set5_score;
            }
            set
            {
                _home_set5_score = value;
                OnPropertyChanged("home_set5_score");
            }
        }
        int _away_set1_score;
        public int away_set1_score
        {
            get
            {
                return _away_set1_score;
            }
            set
            {
                _away_set1_score = value;
                OnPropertyChanged("away_set1_score");
            }
        }
        int _away_set2_score;
        public int away_set2_score
        {
            get
            {
                return _away_set2_score;
            }
            set
            {
                _away_set2_score = value;
                OnPropertyChanged("away_set2_score");
            }
        }
        int _away_set3_score;
        public int away_set3_score
        {
            get
            {
                return _away_set3_score;
            }
            set
            {
                _away_set3_score = value;
                OnPropertyChanged("away_set3_score");
            }
        }
        int _away_set4_score;
        public int away_set4_score
        {
            get
            {
                return _away_set4_score;
            }
            set
            {
                _away_set4_score = value;
                OnPropertyChanged("away_set4_score");
            }
        }
        int _away_set5_score;
        public int away_set5_score
        {
            get
            {
                return _away_set5_score;
            }
            set
            {
                _away_set5_score = value;
                OnPropertyChanged("away_set5_score");
            }
        }
        #endregion
        #region Team Names
        /// <summary>
        /// Stored as given, without trimming or capitalizing, and written to the XML file as is.
        /// </summary>
        string _home_team_name;
        public string home_team_name
        {
            get
            {
                return _home_team_name;
            }
            set
            {
                _home_team_name = value;
                OnPropertyChanged("home_team_name");
            }
        }
        string _away_team_name;
        public string away_team_name
        {
            get
            {
                return _away_team_name;
            }
            set
            {
                _away_team_name = value;
                OnPropertyChanged("away_team_name");
            }
        }
        #endregion
        #region Comments
        string _comments;
        public string comments
        {
            get
            {
                return _comments;
            }
            set
            {
                _comments = value;
                OnPropertyChanged("comments");
            }
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when something has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns null in two cases: the file does not exist, or deserializing throws, since
        /// SerializableData keeps its null start value when the exception is caught. For example, a
        /// file cut off midway yields null and a tracked error. OpenRead sits outside the try, so
        /// an error opening an existing file reaches the caller.
        /// </summary>
        public static ReserveModel Load(string FileName)
        {
            if (!File.Exists(FileName))
            {
                return null;
            }
            Stream reader = File.OpenRead(FileName);
            ReserveModel SerializableData = null;
            try
            {
                if (File.Exists(FileName))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(ReserveModel));
                    SerializableData = (ReserveModel)ser.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                // Closing in finally releases the file handle whether deserializing succeeded or
                // not.
                reader.Close();
            }
            return SerializableData;
        }

        /// <summary>
        /// File.Create replaces any existing file of that name, so the earlier content is gone once
        /// writing starts.
        /// </summary>
        public void Save(string FileName)
        {
            Stream writer = null;
            try
            {
                writer = File.Create(FileName);
                XmlSerializer ser = new XmlSerializer(typeof(ReserveModel));
                ser.Serialize(writer, this);
            }
            catch(Exception ex)
            {
                // The error is tracked and not rethrown, so Save returns normally either way and
                // the caller gets no result to check.
                Crashes.TrackError(ex);
            }
            finally
            {
                // The null-conditional close covers a failure in File.Create itself, where writer
                // was never assigned.
                writer?.Close();
            }
        }
    }
}
