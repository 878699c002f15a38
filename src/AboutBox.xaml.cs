/*
 * An about window that binds to itself to show the running version, and watches key presses for a
 * fixed letter sequence. Each time the typed letters end with that sequence, it calls the optional
 * KeyEntered callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;

namespace Maestro.Interface
{
    /// <summary>
    /// Interaction logic for AboutBox.xaml
    /// </summary>
    public partial class AboutBox : Window
    {
        /// <summary>
        /// Holds every letter typed while the window has keyboard focus. Nothing here ever clears
        /// it, so it grows for the window's lifetime.
        /// </summary>
        private readonly StringBuilder _buffer = new StringBuilder();

        public AboutBox()
        {
            InitializeComponent();

            // Binding to itself lets the XAML read AssyVersion directly.
            DataContext = this;
        }

        public string AssyVersion
        {
            get { return MainWindow.GetCurrentVersion(); }
        }

        public Action KeyEntered { get; set; }

        private void KeyPressed(object sender, KeyEventArgs e)
        {
            string key = e.Key.ToString();
            // Only one-character key names pass this check, and the range test below keeps just A
            // to Z. Names such as D1 or Space are longer and are skipped.
            if (key.Length == 1)
            {
                char c = key[0];
                if (c >= 'A' && c <= 'Z')
                    _buffer.Append(c);

                // Because the check reads the buffer's end, KeyEntered fires again whenever the
                // full sequence is typed again.
                if (_buffer.ToString().EndsWith("OTATIARO"))
                {
                    if(KeyEntered != null)
                        KeyEntered();
                }
            }
        }
    }
}
