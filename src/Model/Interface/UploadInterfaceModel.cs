/*
 * Keeps the state of a match upload screen: the selected match and three file lists (local, remote
 * and SD card), all obtained through Variables.gm. Local files load asynchronously:
 * Get_Local_Match_Data marks the model busy and stores an optional callback, and the loader later
 * hands its list to Get_Local_Match_Data_Callback, which refills local_files, runs and drops the
 * callback, and clears the busy flag. The remote and SD card lists load synchronously. Dispose
 * empties and releases the lists, and local_files is rebuilt empty on the next read.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using TelviRa.Model.Api;

namespace TelviRa.Model.Interface
{
    public class UploadInterfaceModel : INotifyPropertyChanged, System.IDisposable
    {
        bool _show_match_upload;

        public delegate void Interface_Update();
        /// <summary>
        /// Holds one pending callback for a local load; a second Get_Local_Match_Data before the
        /// first finishes replaces it, so only the latest delegate runs.
        /// </summary>
        Interface_Update callback;

        /// <summary>
        /// Deletes the saved match and sets local_files anew without the entries whose folder is
        /// gone, so bindings re-read the list; the other matches are not loaded again.
        /// </summary>
        public void Delete(string match_no)
        {
            Variables.gm.Delete_Local(match_no);
            local_files = new ObservableCollection<MatchModelFileInfo>(local_files.Where(n => System.IO.Directory.Exists(n.path)));
        }
        public bool show_match_upload
        {
            get
            {
                return _show_match_upload;
            }
            set
            {
                _show_match_upload = value;
                OnPropertyChanged("show_match_upload");
            }
        }
        public void RunCallBack(Interface_Update callback)
        {
            // The parameter shadows the field of the same name, and a null delegate is simply
            // skipped.
            callback?.Invoke();
        }

        public MatchModel mm { get; set; }
        public MatchInformation match_info { get; set; }

        ObservableCollection<MatchModelFileInfo> _local_files;
        /// <summary>
        /// The getter creates an empty collection on demand, so readers never get null, even after
        /// Dispose or after the match_no constructor, which does not set this list.
        /// </summary>
        public ObservableCollection<MatchModelFileInfo> local_files
        {
            get
            {
                if (_local_files == null)
                {
                    _local_files = new ObservableCollection<MatchModelFileInfo>();
                }
                return _local_files;
            }
            set
            {
                _local_files = value;
                OnPropertyChanged("local_files");
            }
        }
        public ObservableCollection<APIDownloadItemModel> remote_files { get; set; }
        public ObservableCollection<MatchModelFileInfo> sd_card { get; set; }

        bool _is_busy1;
        public bool is_busy1
        {
            get
            {
                return _is_busy1;
            }
            set
            {
                _is_busy1 = value;
                OnPropertyChanged("is_busy1");
            }
        }

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler changed = PropertyChanged;
            if (changed != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        public UploadInterfaceModel()
        {
            local_files = new ObservableCollection<MatchModelFileInfo>();
        }
        public UploadInterfaceModel(MatchModel mm)
        {
            local_files = new ObservableCollection<MatchModelFileInfo>();
            if (mm != null)
            {
                this.mm = mm;
                match_info = mm.match_information;
            }
        }
        public UploadInterfaceModel(string match_no)
        {
            Get_Local_Match(match_no);
        }
        /// <summary>
        /// The result of Return_Match_Object is used without a null check, so the match must exist.
        /// match_info is an auto property that raises no event of its own, hence the explicit
        /// OnPropertyChanged.
        /// </summary>
        public void Get_Local_Match(string match_no)
        {
            mm = Variables.gm.Return_Match_Object(match_no);
            show_match_upload = mm.match_signoff_complete;
            match_info = mm.match_information;
            OnPropertyChanged("match_info");
        }
        public void Get_Local_Match_Data(Interface_Update callback = null)
        {
            is_busy1 = true;
            this.callback = callback;
            // Returns before the list arrives; is_busy1 stays true until
            // Get_Local_Match_Data_Callback runs.
            Variables.gm.sm.LoadFileList(Get_Local_Match_Data_Callback, true, true);
        }
        void Get_Local_Match_Data_Callback(ObservableCollection<MatchModelFileInfo> file_list)
        {
            // Refills the existing collection in place instead of assigning a new one, so views
            // bound to this instance see the items through its collection change events.
            local_files.Clear();
            foreach (MatchModelFileInfo info in file_list)
            {
                local_files.Add(info);
            }
            RunCallBack(callback);
            // Releases the delegate once it has run, so the model does not keep it or its target
            // alive.
            callback = null;
            is_busy1 = false;
        }
        /// <summary>
        /// Runs synchronously, so is_busy1 goes true and back to false within this one call.
        /// </summary>
        public void Get_Remote_Match_Data()
        {
            is_busy1 = true;
            remote_files = Variables.gm.Get_Remote_Match_List();
            // remote_files is an auto property, so bound views learn of the new list only through
            // this explicit notification; sd_card below works the same way.
            OnPropertyChanged("remote_files");
            is_busy1 = false;
        }
        public void Get_SDCard_Match_Data()
        {
            is_busy1 = true;
            sd_card = Variables.gm.Get_Local_Match_List_SDCard();
            OnPropertyChanged("sd_card");
            is_busy1 = false;
        }
        public bool SDCard_Exists()
        {
            return Variables.gm.SDCardExists();
        }

        /// <summary>
        /// Clears each collection before dropping it, so any view still holding the same instance
        /// is left empty. Setting local_files to null raises a change, and a later read gets a
        /// fresh empty list from the getter.
        /// </summary>
        public void Dispose()
        {
            mm = null;
            match_info = null;
            if(local_files != null)
            {
                local_files.Clear();
            }
            local_files = null;
            if (remote_files != null)
            {
                remote_files.Clear();
            }
            remote_files = null;
            if (sd_card != null)
            {
                sd_card.Clear();
            }
            sd_card = null;
            
        }
    }
}
