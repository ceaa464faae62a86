/*
 * Plays an audio clip through the Media element, starting when it loads and rewinding at each end
 * while Repeat is true. Assigning Source checks that its local file exists and publishes either it
 * or NotFoundSource through SourceProperty. IsMuted is published the same way. Unloading stops
 * playback and clears Source.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace COMMUNITY_Controls
{
    public partial class UCAudio : ContentControl
    {

        /// <summary>
        /// The getters return these fields, so a SetValue made elsewhere changes the registered
        /// property but not what the getter reports.
        /// </summary>
        System.Uri _Source;
        System.Uri _NotFoundSource;
        bool _IsMuted;
        bool _Repeat;

        public UCAudio()
        {

            InitializeComponent();

        }

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source", typeof(Uri), typeof(UCAudio));
        public System.Uri Source
        {
            get { return _Source; }
            set
            {
                // The check runs only on a change and reads NotFoundSource as it is then, so
                // NotFoundSource must be assigned before Source for the fallback to apply.
                if (_Source != value)
                {
                    _Source = value;
                    // A null value reaches the MediaElement as null, so it lets go of the clip.
                    if (_Source == null || System.IO.File.Exists(_Source.LocalPath))
                    {
                        this.SetValue(SourceProperty, _Source);
                    }
                    else
                    {
                        this.SetValue(SourceProperty, _NotFoundSource);
                    }                    
                }
            }
        }

        public System.Uri NotFoundSource
        {
            get { return _NotFoundSource; }
            set
            {
                if (_NotFoundSource != value)
                {
                    _NotFoundSource = value;
                }
            }
        }

        public static readonly DependencyProperty IsMutedProperty = DependencyProperty.Register("IsMuted", typeof(bool), typeof(UCAudio));
        public bool IsMuted
        {
            get { return _IsMuted; }
            set
            {
                if (_IsMuted != value)
                {
                    _IsMuted = value;
                    this.SetValue(IsMutedProperty, value);
                }
            }
        }

        public bool Repeat
        {
            get { return _Repeat; }
            set
            {
                if (_Repeat != value)
                {
                    _Repeat = value;
                }
            }
        }

        private void Media_Loaded(object sender, RoutedEventArgs e)
        {

            Media.Play();

        }

        private void Media_MediaEnded(object sender, RoutedEventArgs e)
        {

            if (_Repeat)
            {

                // Rewinds to 1 ms and plays again; with Repeat false, the clip stays at its end.
                Media.Position = TimeSpan.FromMilliseconds(1);
                Media.Play();

            }

        }

        private void AudioControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void AudioControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Playback halts before the null Source is published. Clearing the field also means a
            // later assignment of the same Uri counts as a change and is checked again.
            Media.Stop();
            Source = null;
            GC.Collect();
        }

    }
}
