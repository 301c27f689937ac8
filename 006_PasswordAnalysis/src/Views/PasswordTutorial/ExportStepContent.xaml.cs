/*
 * A reusable tutorial step panel with a title, body text, an image and a zoom button. Each part is
 * driven by a dependency property whose change callback writes straight into a named child
 * element. Callbacks run only when a value changes, so the defaults (empty strings, no image, all
 * flags true) do not touch the children on their own. Clicking zoom sends a report through
 * GAManager and opens a modal TutorialZoomDialog. That dialog hosts a copy of this panel, built
 * with the copy constructor and with its zoom button hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PasswordAnalysis.Managers;

namespace PasswordAnalysis.Views.PasswordTutorial
{
    /// <summary>
    /// ExportStepContent.xaml 的交互逻辑
    /// </summary>
    public partial class ExportStepContent : UserControl
    {
        public static readonly DependencyProperty StepTitleProperty =
           DependencyProperty.Register(
           "StepTitle",
           typeof(string),
           typeof(ExportStepContent),
           new PropertyMetadata(string.Empty, StepTitlePropertyChangedCallback));
        public static readonly DependencyProperty StepTextProperty =
            DependencyProperty.Register(
            "StepText",
            typeof(string),
            typeof(ExportStepContent),
            new PropertyMetadata(string.Empty, StepTextPropertyChangedCallback));
        /// <summary>
        /// The image source is kept as a string and turned into a URI only in its callback, so
        /// callers can set it as a plain relative or absolute path.
        /// </summary>
        public static readonly DependencyProperty StepImageSourceProperty =
            DependencyProperty.Register(
            "StepImageSource",
            typeof(string),
            typeof(ExportStepContent),
            new PropertyMetadata(null, StepImageSourcePropertyChangedCallback));
        /// <summary>
        /// The three flags default to true, so the zoom button, title and text are shown unless a
        /// caller sets a flag to false.
        /// </summary>
        public static readonly DependencyProperty ShowZoomProperty =
           DependencyProperty.Register(
           "ShowZoom",
           typeof(bool),
           typeof(ExportStepContent),
           new PropertyMetadata(true, ShowZoomPropertyChangedCallback));
        public static readonly DependencyProperty ShowTitleProperty =
           DependencyProperty.Register(
           "ShowTitle",
           typeof(bool),
           typeof(ExportStepContent),
           new PropertyMetadata(true, ShowTitlePropertyChangedCallback));
        public static readonly DependencyProperty ShowTextProperty =
           DependencyProperty.Register(
           "ShowText",
           typeof(bool),
           typeof(ExportStepContent),
           new PropertyMetadata(true, ShowTextPropertyChangedCallback));
        public bool ShowZoom
        {
            get
            {
                return (bool)GetValue(ShowZoomProperty);
            }
            set
            {
                SetValue(ShowZoomProperty, value);
            }
        }

        public bool ShowTitle
        {
            get
            {
                return (bool)GetValue(ShowTitleProperty);
            }
            set
            {
                SetValue(ShowTitleProperty, value);
            }
        }

        public bool ShowText
        {
            get
            {
                return (bool)GetValue(ShowTextProperty);
            }
            set
            {
                SetValue(ShowTextProperty, value);
            }
        }

        public string StepTitle
        {
            get
            {
                return (string)GetValue(StepTitleProperty);
            }
            set
            {
                SetValue(StepTitleProperty, value);
            }
        }

        public string StepText
        {
            get
            {
                return (string)GetValue(StepTextProperty);
            }
            set
            {
                SetValue(StepTextProperty, value);
            }
        }

        public string StepImageSource
        {
            get
            {
                return (string)GetValue(StepImageSourceProperty);
            }
            set
            {
                SetValue(StepImageSourceProperty, value);
            }
        }

        /// <summary>
        /// d is always this control type, because these properties are registered with it as the
        /// owner rather than as attached properties.
        /// </summary>
        private static void StepTitlePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ExportStepContent).tb_stepTitle.Text = e.NewValue.ToString();
        }


        private static void StepTextPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ExportStepContent).tb_stepText.Text = e.NewValue.ToString();
        }

        private static void StepImageSourcePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExportStepContent exportStepContent = d as ExportStepContent;

            // A new BitmapImage is built on every change, and the string is accepted as either a
            // relative or an absolute URI.
            System.Windows.Media.Imaging.BitmapImage image = new System.Windows.Media.Imaging.BitmapImage();
            image.BeginInit();
            image.UriSource = new Uri(e.NewValue.ToString(), UriKind.RelativeOrAbsolute);
            image.EndInit();

            exportStepContent.img_stepImage.Source = image;
        }

        /// <summary>
        /// Collapsed, not Hidden, so a turned-off element also gives up its layout space.
        /// </summary>
        private static void ShowZoomPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ExportStepContent).btn_zoom.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void ShowTitlePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ExportStepContent).tb_stepTitle.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void ShowTextPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ExportStepContent).tb_stepText.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
        public ExportStepContent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Copies only the title, text and image. ShowZoom, ShowTitle, ShowText and Tag keep their
        /// defaults on the copy, so its title and text are visible whatever this panel's flags are.
        /// </summary>
        public ExportStepContent(ExportStepContent content)
        {
            InitializeComponent();
            StepText = content.StepText;
            StepTitle = content.StepTitle;
            StepImageSource = content.StepImageSource;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The report label joins the import manager's selected file type and this panel's Tag
            // with a hyphen, so file type X with Tag 2 gives X-2. Tag must therefore be set on
            // every panel whose zoom button can be clicked.
            var filetype = PasswordAnalysis.Managers.Singleton<PasswordAnalysis.Managers.ImportManager>.GetInstance().SelectedFileType.ToString();
            GAManager.GetInstance().SendGAReport(GACategory.PassImportDeviceUse, GAction.ViewTutorialsPhoto, filetype + "-" + this.Tag.ToString());
            // The copy has its zoom button turned off, so the enlarged view offers no way to open
            // another zoom dialog.
            var dialog = new TutorialZoomDialog()
            {
                Content = new ExportStepContent(this)
                {
                    ShowZoom = false
                },
                Owner = Application.Current.MainWindow,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            // The dialog is modal, so this handler returns only after the zoom dialog is closed.
            dialog.ShowDialog();
        }
    }
}
