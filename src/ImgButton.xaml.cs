/*
 * An image button that raises a bubbling Click routed event when its image gets a mouse-up, then
 * shows itself as active. Active state is static and shared by every instance: there is one last
 * clicked button overall, and, for each group name in LastActiveGroup, the last button clicked in
 * that group. After a click, every instance re-announces IsActive and ImageSource, so bound images
 * switch between the normal and active folders of the icon path.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Maestro.Interface
{
    /// <summary>
    /// Interaction logic for ImgButton.xaml
    /// </summary>
    public partial class ImgButton : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// {0} is Filename and {1} is Directory. For example, Directory "bank" and Filename "a.png"
        /// give /Maestro.Interface;component/Image/icon/bank/normal/a.png.
        /// </summary>
        private const string NormalFormat = "/Maestro.Interface;component/Image/icon/{1}/normal/{0}";
        private const string ActiveFormat = "/Maestro.Interface;component/Image/icon/{1}/active/{0}";
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ImgButton));

        /// <summary>
        /// Registered under the name LastActiveGroup, with an empty-string default; the CLR
        /// property of that name wraps it.
        /// </summary>
        public static readonly DependencyProperty LastActiveGroupProperty =
            DependencyProperty.Register("LastActiveGroup", typeof(string), typeof(ImgButton),
                                        new PropertyMetadata(string.Empty));

        /// <summary>
        /// Maps a group name to the button last clicked in it, and a new click in the same group
        /// replaces the entry.
        /// </summary>
        private static readonly Dictionary<string, ImgButton>   Groups       = new Dictionary<string, ImgButton>();
        /// <summary>
        /// Every constructed button is added here so that Renew can reach instances it holds no
        /// other reference to.
        /// </summary>
        private static readonly List<ImgButton>                 AllInstances = new List<ImgButton>();
        
        private string _directory;
        private string _filename;

        /// <summary>
        /// There is one value for all buttons, so clicking any button takes the overall
        /// last-clicked mark away from the previous one.
        /// </summary>
        private static ImgButton _lastActive;

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public ImgButton()
        {
            AllInstances.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// A null group refreshes every button; otherwise only the buttons whose LastActiveGroup
        /// equals the given name are refreshed.
        /// </summary>
        private static void Renew(string group)
        {
            foreach (ImgButton button in AllInstances)
            {
                if (group == null || (button.LastActiveGroup == group))
                {
                    button.OnPropertyChanged("IsActive");
                    button.OnPropertyChanged("ImageSource");
                }
            }
        }

        public string ImageSource
        {
            get
            {
                return string.Format(IsActive ? ActiveFormat : NormalFormat, Filename, Directory);
            }
        }

        public string Directory
        {
            get { return _directory; }
            set 
            { 
                _directory = value;
                OnPropertyChanged("Directory");
                OnPropertyChanged("ImageSource");
            }
        }

        public string Filename
        {
            get { return _filename; }
            set 
            { 
                _filename = value;
                OnPropertyChanged("Filename");
                OnPropertyChanged("ImageSource");
            }
        }

        public bool IsActive
        {
            // True if this button was the last clicked anywhere, or is the one recorded for its
            // non-blank group. For example, if A then B are clicked in group g, only B is active.
            // If A in group g is clicked and then a groupless C, both are active: C as the last
            // clicked, and A through its group entry.
            get { return Equals(_lastActive, this) || (!string.IsNullOrWhiteSpace(LastActiveGroup) && Groups.ContainsKey(LastActiveGroup) && Equals(Groups[LastActiveGroup], this));}
        }

        public string LastActiveGroup
        {
            get { return (string) GetValue(LastActiveGroupProperty); } 
            set
            {
                SetValue(LastActiveGroupProperty, value);
                // Refreshes the buttons of the newly assigned group so that their IsActive
                // reflects whichever button that group has recorded.
                Renew(value);
            }
        }

        public static void SetLastActiveForItsGroup(ImgButton instance)
        {
            // Blank group names are never recorded, so a button without a group is active only
            // while it is the overall last clicked.
            if (!string.IsNullOrWhiteSpace(instance.LastActiveGroup))
                Groups[instance.LastActiveGroup] = instance;
            // All buttons are refreshed, not just this group's, because _lastActive may have moved
            // away from a button in another group.
            Renew(null);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so one removed between the null check and
            // the call can't cause a null invocation.
            PropertyChangedEventHandler  handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ImageMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Click is raised before the active state changes, so handlers still see the previous
            // IsActive values.
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            // Setting _lastActive first means that even a button with no group turns active when
            // the refresh below runs.
            _lastActive = this;
            SetLastActiveForItsGroup(this);
        }
    }
}
