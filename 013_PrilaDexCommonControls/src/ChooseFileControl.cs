/*
 * Lets the user pick an image file, or swap file contents with another instance by drag and drop.
 * Path, raw bytes, decoded image and image visibility are exposed as two-way dependency
 * properties. The template's PART_OpenFileButton opens a file dialog that fills FilePath and
 * FileData and decodes the bytes into Image, while PART_RemoveImageButton clears FileData. Every
 * change of FileData drives ImageVisibility through a property callback. Pressing the mouse on a
 * control holding data starts a Move drag that carries the control itself, and dropping onto
 * another instance exchanges the two FileData values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO;

namespace PrilaDex.Common.Controls
{
    public class ChooseFileControl : System.Windows.Controls.Control
    {
        public static readonly DependencyProperty FilePathProperty;
        public static readonly DependencyProperty FileDataProperty;
        public static readonly DependencyProperty ImageProperty;
        public static readonly DependencyProperty ImageVisibilityProperty;

        static ChooseFileControl()
        {
            FilePathProperty = DependencyProperty.Register("FilePath", typeof(string), typeof(ChooseFileControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            FileDataProperty = DependencyProperty.Register("FileData", typeof(System.Collections.Generic.IList<byte>), typeof(ChooseFileControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnFileDataChanged));
            ImageProperty = DependencyProperty.Register("Image", typeof(System.Windows.Media.Imaging.BitmapImage), typeof(ChooseFileControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            // Before FileData is first set, the image area is Hidden and keeps its layout space;
            // once the data is cleared it becomes Collapsed.
            ImageVisibilityProperty = DependencyProperty.Register("ImageVisibility", typeof(Visibility), typeof(ChooseFileControl), new FrameworkPropertyMetadata(Visibility.Hidden, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ChooseFileControl), new FrameworkPropertyMetadata(typeof(ChooseFileControl)));
        }

        public ChooseFileControl()
            : base()
        {
            this.AllowDrop = true;

            this.DragEnter += ChooseFileControl_DragEnter;
            this.Drop += ChooseFileControl_Drop;
            this.MouseDown += ChooseFileControl_MouseDown;


        }

        private void ChooseFileControl_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (FileData != null && FileData.Count > 0)
            {
                // The drop target reads the source control back from the data object by its type,
                // so registering this instance is what makes the swap possible.
                DataObject dataObject = new DataObject(FileData);
                dataObject.SetData(this);
                DragDrop.DoDragDrop(this, dataObject, DragDropEffects.Move);
            }
        }

        private void ChooseFileControl_Drop(object sender, DragEventArgs e)
        {
            ChooseFileControl data = e.Data.GetData(typeof(ChooseFileControl)) as ChooseFileControl;

            var byteData = e.Data.GetData(typeof(List<byte>));
            // Only a drag started by a ChooseFileControl that holds data swaps anything. For
            // example, dropping A holding bytes a onto B holding b leaves B with a and A with b;
            // if B was empty, A ends up with null and its image area collapses.
            if (data != null && data.FileData != null)
            {
                var c = FileData;
                this.FileData = data.FileData;
                data.FileData = c;
            }
        }

        private void ChooseFileControl_DragEnter(object sender, DragEventArgs e)
        {
            // The handler is attached to this control's own DragEnter, so the Move effect is
            // offered for any drag entering it.
            var c = sender as ChooseFileControl;
            if (c != null) e.Effects = DragDropEffects.Move;
        }

        private static void OnFileDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ChooseFileControl ctrl = (ChooseFileControl)d;
            // Keyed on null only: an empty byte list still counts as data and shows the image
            // area.
            if (e.NewValue != null)
            {
                ctrl.ImageVisibility = Visibility.Visible;
            }
            else
            {
                ctrl.ImageVisibility = Visibility.Collapsed;
            }
        }

        private Button OpenFileButton
        {
            get
            {
                // Looked up in the applied template on each access; a template without the part
                // yields null, which OnApplyTemplate checks for.
                return Template.FindName("PART_OpenFileButton", this) as Button;
            }
        }
        private Button RemoveImageButton
        {
            get
            {
                return Template.FindName("PART_RemoveImageButton", this) as Button;
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (OpenFileButton != null)
            {
                OpenFileButton.Click += OpenFileButton_Click;
            }
            if (RemoveImageButton != null)
            {
                RemoveImageButton.Click += RemoveImageButton_Click;
            }
        }

        void RemoveImageButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting FileData to null collapses the image area through the property callback.
            FileData = null;
            Name = "";
        }

        private void OpenFileButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "Pliki obrazów (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|Wszystkie pliki (*.*)|*.*";
            if (dialog.ShowDialog() == true)
            {
                // FilePath keeps the chosen path even when decoding fails later; in that case
                // FileData is cleared in the catch block.
                this.SetValue(FilePathProperty, dialog.FileName);
                var fileData = System.IO.File.ReadAllBytes(dialog.FileName);
                SetValue(FileDataProperty, System.IO.File.ReadAllBytes(dialog.FileName));
                try
                {
                    // An empty file produces no image but leaves the empty byte array in FileData.
                    if (fileData == null || fileData.Length == 0)
                    {
                        Image = null;
                        return;
                    }

                    System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
                    using (System.IO.MemoryStream memstream = new System.IO.MemoryStream(fileData))
                    {
                        memstream.Position = 0;
                        img.BeginInit();
                        img.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat;
                        // OnLoad decodes the whole image during EndInit, which is what allows the
                        // memory stream to be disposed right after.
                        img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        img.UriSource = null;
                        img.StreamSource = memstream;
                        img.EndInit();
                    }
                    // Freezing makes the bitmap read-only and usable from other threads.
                    img.Freeze();
                    this.Image = img;
                }
                catch (Exception)
                {
                    System.Windows.MessageBox.Show(String.Format("Odczyt pliku {0} nie powiódł się.", dialog.FileName), "Dodawanie obrazu",
                        System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    // Clearing the bytes also collapses the image area through OnFileDataChanged;
                    // Image keeps its previous value.
                    FileData = null;
                }
            }
        }

        public string FilePath
        {
            get
            {
                return (string)GetValue(FilePathProperty);
            }
            set
            {
                SetValue(FilePathProperty, value);
            }
        }

        public IList<Byte> FileData
        {
            get
            {
                return (IList<byte>)GetValue(FileDataProperty);
            }
            set
            {
                SetValue(FileDataProperty, value);
            }
        }

        public System.Windows.Media.Imaging.BitmapImage Image
        {
            get
            {
                return (System.Windows.Media.Imaging.BitmapImage)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        public Visibility ImageVisibility
        {
            get
            {
                return (Visibility)GetValue(ImageVisibilityProperty);
            }
            set
            {
                SetValue(ImageVisibilityProperty, value);
            }
        }
    }
}
