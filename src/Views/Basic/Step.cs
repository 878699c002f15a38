/*
 * Pairs one wizard screen with its title, explanation and icon name, and turns that name into
 * resource paths for the normal and active icons; everything is fixed at construction.
 */
using System.Windows.Controls;

namespace Maestro.Interface.Views.Basic
{
    public class Step
    {
        /// <summary>
        /// The {0} slot takes the constructor's iconName without extension, so "servo" yields
        /// ".../wizard bar/normal/servo.png"; ActiveFormat differs only in the folder.
        /// </summary>
        private const string NormalFormat = "/Maestro.Interface;component/Image/icon/wizard bar/normal/{0}.png";
        private const string ActiveFormat = "/Maestro.Interface;component/Image/icon/wizard bar/active/{0}.png";
        private readonly UserControl _control;
        private readonly string _explanation;
        private readonly string _iconName;
        private readonly string _title;

        public Step(string iconName, UserControl control, string explanation, string title)
        {
            _iconName = iconName;
            _control = control;
            _explanation = explanation;
            _title = title;
        }

        public string Explanation
        {
            get { return _explanation; }
        }

        public UserControl Control
        {
            get { return _control; }
        }

        public string ImagePath
        {
            // Built anew on each read from the stored name rather than cached.
            get { return string.Format(NormalFormat, _iconName); }
        }

        public string ActiveImagePath
        {
            get { return string.Format(ActiveFormat, _iconName); }
        }

        public string Title
        {
            get { return _title; }
        }
    }
}
