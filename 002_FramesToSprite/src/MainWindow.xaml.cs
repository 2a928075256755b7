/*
 * Keeps a list of sprite sheet entries, each with a name, image path, frame counts and size, shows
 * them in a list box, and reads or writes them as an XML file. The add handler fills the list from
 * image files picked in a dialog. Selecting rows copies the first selected entry's numbers into
 * the text boxes, and the update handler writes the box values back to one or all selected
 * entries. Export and import share a fixed XML layout: a Sprites root holding one Sprite element
 * per entry, whose children are read back by position.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace FramesToSprite
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Bound as the list box's ItemsSource, so list rows and collection indexes match and the
        /// handlers use SelectedIndex directly as an index into this collection.
        /// </summary>
        public ObservableCollection<SpriteDataHolder> dataHolder;
        public int selectedObject;

        public MainWindow()
        {
            InitializeComponent();
            dataHolder = new ObservableCollection<SpriteDataHolder>();
            selectedObject = -1;
            // Binding to an ObservableCollection makes later Add, RemoveAt and Clear calls show up
            // in the list box without extra refresh code.
            spritesListBox.ItemsSource = dataHolder;
        }

        private void addSpBtn_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".png";
            openFileDialog.Filter = "PNG Files (*.png)|*.png|JPEG Files (*.jpeg)|*.jpeg|JPG Files (*.jpg)|*.jpg";
            openFileDialog.Multiselect = true;

            bool? result = openFileDialog.ShowDialog();

            // SafeFileNames and FileNames list the chosen files in the same order, which is what
            // lets a name's position in one pick the full path from the other.
            List<string> safeNames = openFileDialog.SafeFileNames.ToList();
            List<string> fileNames = openFileDialog.FileNames.ToList();

            if (result == true)
            {
                foreach (string safeName in safeNames)
                {
                    int pathCut;

                    if (safeName != string.Empty)
                    {
                        SpriteDataHolder temp = new SpriteDataHolder()
                        {
                            SpriteName = safeName,
                            XFrames = 0,
                            YFrames = 0
                        };

                        temp.Path = fileNames[safeNames.IndexOf(safeName)];
                        // When the full path contains the working directory, that part is cut out,
                        // e.g. "C:\app\sprites\a.png" with working directory "C:\app" becomes
                        // "\sprites\a.png"; a path outside it is kept as it is.
                        pathCut = temp.Path.IndexOf(Directory.GetCurrentDirectory());
                        spriteNameBlock.Text = pathCut.ToString();
                        temp.Path = pathCut < 0 ? temp.Path : temp.Path.Remove(pathCut, Directory.GetCurrentDirectory().Length);

                        // New entries start with zero frames and the default width and height;
                        // they are set later through the update handler.
                        dataHolder.Add(temp);
                    }
                }
            }
        }

        private void spritesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With several rows selected, the name block shows "Multiple" but the boxes below
            // still show the numbers of the entry at SelectedIndex, the first selected one.
            if (spritesListBox.SelectedItems.Count > 1)
            {
                spriteNameBlock.Text = "Multiple";
            }
            else if (spritesListBox.SelectedItems.Count > 0)
            {
                spriteNameBlock.Text = dataHolder[spritesListBox.SelectedIndex].SpriteName;
            }

            // With nothing selected the boxes keep their previous text, so a later update uses
            // whatever values were shown last.
            if (spritesListBox.SelectedItems.Count > 0)
            {
                xFramesBox.Text = dataHolder[spritesListBox.SelectedIndex].XFrames.ToString();
                yFramesBox.Text = dataHolder[spritesListBox.SelectedIndex].YFrames.ToString();
                widthBox.Text = dataHolder[spritesListBox.SelectedIndex].Width.ToString();
                heightBox.Text = dataHolder[spritesListBox.SelectedIndex].Height.ToString();
            }
        }

        private void updateSpBtn_Click(object sender, RoutedEventArgs e)
        {
            // An empty or non-numeric box stops here, before any item is changed, so a bad entry
            // never leaves the selection half updated.
            if (!int.TryParse(xFramesBox.Text, out int xFrames) || !int.TryParse(yFramesBox.Text, out int yFrames)
                || !int.TryParse(widthBox.Text, out int width) || !int.TryParse(heightBox.Text, out int height))
            {
                return;
            }

            // With several rows selected, every selected entry gets the same four values;
            // SelectedItems holds the entries themselves, so they are changed in place.
            if (spritesListBox.SelectedItems.Count > 1)
            {
                foreach (SpriteDataHolder item in spritesListBox.SelectedItems)
                {
                    item.XFrames = xFrames;
                    item.YFrames = yFrames;
                    item.Width = width;
                    item.Height = height;
                }
            }
            else if (spritesListBox.SelectedItems.Count > 0)
            {
                dataHolder[spritesListBox.SelectedIndex].XFrames = xFrames;
                dataHolder[spritesListBox.SelectedIndex].YFrames = yFrames;
                dataHolder[spritesListBox.SelectedIndex].Width = width;
                dataHolder[spritesListBox.SelectedIndex].Height = height;
            }
        }

        private void resetBtn_Click(object sender, RoutedEventArgs e)
        {
            // The selection is cleared before the items, so the selection handler runs with zero
            // selected items and changes none of the boxes.
            spritesListBox.SelectedIndex = -1;
            dataHolder.Clear();
        }

        private void Export(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.DefaultExt = ".xml";
            saveFileDialog.Filter = "XML Files (*.xml)|*.xml";

            bool? result = saveFileDialog.ShowDialog();
            // FileName is read before the result check; it is only used when the dialog returns
            // true.
            string saveFileName = saveFileDialog.FileName;

            if (result == true)
            {
                spriteNameBlock.Text = saveFileName;
                ActualExport(saveFileName);
            }

        }

        private void ActualExport(string path)
        {
            XmlDocument labelDoc = new XmlDocument();
            XmlElement main = labelDoc.CreateElement(string.Empty, "Sprites", string.Empty);
            labelDoc.AppendChild(main);

            // Each entry becomes one Sprite element with six children in a fixed order:
            // SpriteName, XFrames, YFrames, Width, Height, Path. The import reads these by
            // position, so both methods must keep the same order.
            foreach (SpriteDataHolder item in dataHolder)
            {
                XmlElement child = labelDoc.CreateElement(string.Empty, "Sprite", string.Empty);

                XmlElement data1 = labelDoc.CreateElement(string.Empty, "string", string.Empty);
                data1.SetAttribute("name", "SpriteName");
                XmlText info1 = labelDoc.CreateTextNode(item.SpriteName);
                data1.AppendChild(info1);
                child.AppendChild(data1);

                XmlElement data2 = labelDoc.CreateElement(string.Empty, "int", string.Empty);
                data2.SetAttribute("name", "XFrames");
                info1 = labelDoc.CreateTextNode(item.XFrames.ToString());
                data2.AppendChild(info1);
                child.AppendChild(data2);

                XmlElement data3 = labelDoc.CreateElement(string.Empty, "int", string.Empty);
                data3.SetAttribute("name", "YFrames");
                info1 = labelDoc.CreateTextNode(item.YFrames.ToString());
                data3.AppendChild(info1);
                child.AppendChild(data3);

                XmlElement data4 = labelDoc.CreateElement(string.Empty, "int", string.Empty);
                data4.SetAttribute("name", "Width");
                info1 = labelDoc.CreateTextNode(item.Width.ToString());
                data4.AppendChild(info1);
                child.AppendChild(data4);

                XmlElement data5 = labelDoc.CreateElement(string.Empty, "int", string.Empty);
                data5.SetAttribute("name", "Height");
                info1 = labelDoc.CreateTextNode(item.Height.ToString());
                data5.AppendChild(info1);
                child.AppendChild(data5);

                XmlElement data6 = labelDoc.CreateElement(string.Empty, "string", string.Empty);
                data6.SetAttribute("name", "Path");
                info1 = labelDoc.CreateTextNode(item.Path);
                data6.AppendChild(info1);
                child.AppendChild(data6);

                main.AppendChild(child);
            }

            // The check looks for ".xml" anywhere in the path, e.g. "sheet" becomes "sheet.xml",
            // while "C:\out.xml\sheet" is saved unchanged.
            if (!path.Contains(".xml"))
            {
                path = path + ".xml";
            }

            // Save writes to the file at the given path.
            labelDoc.Save(path);
        }

        private void Import(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.DefaultExt = ".xml";
            openFileDialog.Filter = "XML Files (*.xml)|*.xml";

            var result = openFileDialog.ShowDialog();

            if (result == true)
            {
                ActualImport(openFileDialog.FileName);
            }

        }

        /// <summary>
        /// Imported entries are added after any that are already in the list; nothing is cleared
        /// first.
        /// </summary>
        private void ActualImport(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);

            // Only Sprite elements directly under a Sprites root are read; other elements in the
            // file are ignored.
            XmlNodeList sprites = doc.SelectNodes("/Sprites/Sprite");

            foreach (XmlNode item in sprites)
            {
                SpriteDataHolder temp = new SpriteDataHolder();

                temp.SpriteName = item.ChildNodes[0].InnerText;
                // Children are taken by position, not by their name attribute, and a value that is
                // not a whole number makes Convert.ToInt32 throw.
                temp.XFrames = Convert.ToInt32(item.ChildNodes[1].InnerText);
                temp.YFrames = Convert.ToInt32(item.ChildNodes[2].InnerText);

                // A Sprite with four children (name, X frames, Y frames, path) skips this block
                // and its entry keeps the default width and height; one with six children also has
                // width and height at positions three and four.
                if (item.ChildNodes.Count > 4) // Support for previous format
                {
                    temp.Width = Convert.ToInt32(item.ChildNodes[3].InnerText);
                    temp.Height = Convert.ToInt32(item.ChildNodes[4].InnerText);
                }

                // Path is the last child in both formats.
                temp.Path = item.LastChild.InnerText;

                dataHolder.Add(temp);
            }
        }

        private void UnselectAll(object sender, RoutedEventArgs e)
        {
            spritesListBox.UnselectAll();
        }

        private void SelectAll(object sender, RoutedEventArgs e)
        {
            spritesListBox.SelectAll();
        }

        private void selectionCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Multiple mode lets each click toggle a row, so several entries can be selected for a
            // shared update.
            spritesListBox.SelectionMode = SelectionMode.Multiple;
            selectionCheckBox.Content = "Multiple";
        }

        private void selectionCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            spritesListBox.SelectionMode = SelectionMode.Single;
            selectionCheckBox.Content = "Single";
        }

        private void deleteSpBtn_Click(object sender, RoutedEventArgs e)
        {
            // Only the entry at SelectedIndex is removed, which in multiple mode is the first
            // selected row; the other selected rows stay in the list.
            if (spritesListBox.SelectedIndex > -1)
            {
                dataHolder.RemoveAt(spritesListBox.SelectedIndex);
            }
        }
    }
}
