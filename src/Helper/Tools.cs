using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using TelviRa.Model;
using TelviRa.Model.Enums;
using Xamarin.Forms;

namespace TelviRa.Helper
{
    public class Tools
    {
        /// <summary>
        /// Prints one line per player of the chosen side of Variables.gm.current_match; only the
        /// home lines include the position, and any other enum value prints nothing.
        /// </summary>
        public static void WiteTeamsToLog(enums.Home_Away side)
        {
            if (side == enums.Home_Away.Home)
            {
                foreach (PlayerModel pm in Variables.gm.current_match.home_team.players)
                {
                    System.Console.WriteLine(pm.shirt_number + " : " + pm.captain + " : " + pm.field_captain + " : " + pm.position);
                }
            }
            else if (side == enums.Home_Away.Away)
            {
                foreach (PlayerModel pm in Variables.gm.current_match.away_team.players)
                {
                    System.Console.WriteLine(pm.shirt_number + " : " + pm.captain + " : " + pm.field_captain);
                }
            }
        }
        /// <summary>
        /// XORs every byte with 5 to restore what SaveStreamToFile wrote. The lambda builds a new
        /// MemoryStream over the same array each time the source is opened, so the image can load
        /// again after the file is closed.
        /// </summary>
        internal static ImageSource ReadImage(string imageFile)
        {
            ImageSource source = null;
            using (FileStream f1 = File.OpenRead(imageFile))
            {
                byte[] ba1 = new byte[f1.Length];
                f1.Read(ba1, 0, (int)f1.Length);
                for (int i = 0; i < ba1.Length; i++)
                {
                    ba1[i] = (byte)(5 ^ ba1[i]);
                }
                source = ImageSource.FromStream(() => new MemoryStream(ba1));
            }
            return source;
        }

        public static String EncodeNonAsciiCharacters(String value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Char c in value)
            {
                if (c > 127)
                {
                    // This character is too big for ASCII
                    String encodedValue = "\\u" + ((int)c).ToString("x4");
                    sb.Append(encodedValue);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Any backslash-u followed by exactly four hex digits, in either case, is decoded,
        /// including one that was literal text before encoding.
        /// </summary>
        public static String DecodeEncodedNonAsciiCharacters(String value)
        {
            return Regex.Replace(
                value,
                @"\\u(?<Value>[a-fA-F0-9]{4})",
                m =>
                {
                    return ((char)int.Parse(m.Groups["Value"].Value,
                        System.Globalization.NumberStyles.HexNumber)).ToString();
                });
        }
        /// <summary>
        /// An empty stream returns before any file is created; otherwise an existing file is
        /// replaced. The stream must sit at position 0, since ReadExactly asks for Length bytes and
        /// throws EndOfStreamException if fewer remain. The backup call runs while f1 is still
        /// open.
        /// </summary>
        internal static void SaveStreamToFile(string fileFullPath, Stream stream, bool backup = false)
        {
            if (stream.Length == 0) return;
            using (FileStream f1 = File.Create(fileFullPath,  (int)stream.Length))
            {
                byte[] ba1 = new byte[(int)stream.Length];
                stream.ReadExactly(ba1, 0, ba1.Length);
                for (int i = 0; i < ba1.Length; i++)
                {
                    ba1[i] = (byte)(5 ^ ba1[i]);
                }
                f1.Write(ba1, 0, ba1.Length);
                if(backup) Variables.gm.Save_Using_Manager(fileFullPath, null, backup);
            }
        }

        /// <summary>
        /// Where the plugin does not support the platform, the network is assumed to be available.
        /// </summary>
        public static bool NetworkAvailable()
        {
            if (CrossConnectivity.IsSupported)
            {
                if (CrossConnectivity.Current.IsConnected)
                    return true;
                else
                    return false;
            }
            return true;
        }
        public static bool IsNumber(String s)
        {
            double output;
            if (Double.TryParse(s, out output))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 3.5 passes IsNumber but Int32.Parse throws FormatException, and 3000000000 throws
        /// OverflowException; both are caught and give 0, as do null and non-numeric text, while 42
        /// gives 42.
        /// </summary>
        public static int ToInt(string val)
        {
            try
            {
                if (IsNumber(val))
                    return Int32.Parse(val);
                else
                    return 0;
            }
            catch
            {
                return 0;
            }

        }
        /// <summary>
        /// Text that IsNumber rejects gives 0; otherwise the float parse applies, so 1e3 gives
        /// 1000.
        /// </summary>
        public static float ToFload(string val)
        {
            if (IsNumber(val))
                return float.Parse(val);
            else
                return 0;

        }
        /// <summary>
        /// Only the first character is uppercased, with the current culture, and the rest is kept
        /// as is: aBC becomes ABC.
        /// </summary>
        public static string CapitalizeFirstLetter(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;

            if (s.Length == 1)
                return s.ToUpper();

            return s.Remove(1).ToUpper() + s.Substring(1);
        }

        /// <summary>
        /// Needs a length of 8 to 15 inclusive plus at least one uppercase letter, one lowercase
        /// letter and one digit; other characters are allowed but count for nothing. Abcdefg1
        /// passes, abcdefg1 fails, and 16 characters fail without a scan.
        /// </summary>
        public static bool ValidatePassword(string password)
        {
            if (password == null)
            {
                throw new ArgumentNullException();
            }
            var hasMinimum8Chars = password.Length >= 8 && password.Length <= 15;
            var hasUpperCase = false;
            var hasLowerCase = false;
            var hasNumber = false;

            if (hasMinimum8Chars)
            {
                foreach (char c in password)
                {
                    if (Char.IsUpper(c))
                        hasUpperCase = true;
                    else if (Char.IsLower(c))
                        hasLowerCase = true;
                    else if (Char.IsDigit(c))
                        hasNumber = true;
                }
            }
            var isValidated = hasMinimum8Chars && hasUpperCase && hasLowerCase && hasNumber;

            return isValidated;
        }
        /// <summary>
        /// Accepts only when the parsed address equals the whole input, so a display name with the
        /// address in angle brackets fails; null, empty or unparsable input throws inside and gives
        /// false.
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
        }
        public static string Creat_GUID()
        {
            return Guid.NewGuid().ToString();
        }
    }
    public sealed class TrulyObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
        where T : System.ComponentModel.INotifyPropertyChanged
    {
        public TrulyObservableCollection()
            : base()
        {
            CollectionChanged += FullObservableCollectionCollectionChanged;
        }
        /// <summary>
        /// Chains to this() so the handler is attached before the items are added, and each item
        /// gets subscribed.
        /// </summary>
        public TrulyObservableCollection(IEnumerable<T> pItems) : this()
        {
            foreach (var item in pItems)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// The Replace raised by ItemPropertyChanged lists the sender as both new and old item, so
        /// it is subscribed and then unsubscribed here, which leaves its subscription count
        /// unchanged.
        /// </summary>
        private void FullObservableCollectionCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Object item in e.NewItems)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)item).PropertyChanged += ItemPropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (Object item in e.OldItems)
                {
                    ((System.ComponentModel.INotifyPropertyChanged)item).PropertyChanged -= ItemPropertyChanged;
                }
            }
        }

        // Clear raises a reset without the old items, so their handlers are taken off here first.
        protected override void ClearItems()
        {
            foreach (T item in this)
            {
                item.PropertyChanged -= ItemPropertyChanged;
            }
            base.ClearItems();
        }

        /// <summary>
        /// Raises Replace with the same object as old and new item at its index, so listeners
        /// re-read that item.
        /// </summary>
        private void ItemPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            System.Collections.Specialized.NotifyCollectionChangedEventArgs args = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Replace, sender, sender, this.IndexOf((T)sender));
            this.OnCollectionChanged(args);
        }
    }
}
