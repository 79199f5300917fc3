/*
 * A borderless launcher window that keeps five switchable "desktops" of file and folder shortcuts,
 * each stored in its own XML file with a .tiff of icons. All views and handlers share the static
 * LinkList1, and each IconOnCanvas refers to its entry only by ThisListIndex, so the list order
 * and those indexes must stay in step. Dropping a file appends a link and icon. Dragging an icon
 * moves it, or deletes it when released over the trash. Every change is saved at once to the
 * active file. The five desktop names come from a separate line-based file that is rewritten
 * whenever a name box changes.
 */
namespace WpfApplication1
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using IWshRuntimeLibrary;
    using System.Windows.Shapes;
    using System.Xml.Serialization;
    using System.IO;
    using System.Reflection;


    public partial class MainWindow : Window
    {
        public const string separator = "----";
        public static MyLinkList LinkList1 = new MyLinkList();
        /// <summary>
        /// Holds one display name per desktop, in radio button order, and is expected to have five
        /// entries because the constructor reads indexes 0 to 4.
        /// </summary>
        public static  List<string> DesktopList = new List<string>();
        private bool InternalDrag = false;
        /// <summary>
        /// The icon being dragged, and the pointer position relative to its top-left corner, so the
        /// icon keeps its grip point while it moves.
        /// </summary>
        private UIElement itemDragged = null;
        private double offsetX = 0;
        private double offsetY = 0;
        static string location = Assembly.GetExecutingAssembly().Location; 
        static string applPath = System.IO.Path.GetDirectoryName(location); // their is no trailing \
        static string fnOnly = System.IO.Path.GetFileNameWithoutExtension(location); //without .exe
        /// <summary>
        /// The currently active links file. It starts as the plain ".ini" name, so the first
        /// SwitchIniFile call in the constructor always sees a change and loads desktop 1.
        /// </summary>
        static public string iniFileName = applPath + "\\" + fnOnly + ".ini";
        static public string iniFile1Name = applPath + "\\" + fnOnly + "1.ini";
        static public string iniFile2Name = applPath + "\\" + fnOnly + "2.ini";
        static public string iniFile3Name = applPath + "\\" + fnOnly + "3.ini";
        static public string iniFile4Name = applPath + "\\" + fnOnly + "4.ini";
        static public string iniFile5Name = applPath + "\\" + fnOnly + "5.ini";
        static public string iniDesktopFileName = applPath + "\\" + fnOnly + ".dini";
        /// <summary>
        /// Radio button Checked events can fire while the XAML is still loading, and this flag lets
        /// desktop 1's handler ignore that early call.
        /// </summary>
        static bool componentIsInitialized = false;
     
        
        public MainWindow()
        {       
            this.InitializeComponent();
            componentIsInitialized = true;
            // Loads desktop 1's links and builds their icons after InitializeComponent, because
            // that needs Canvas1 to exist.
            SwitchIniFile(iniFile1Name);

            if (File.Exists(iniDesktopFileName))
            {
                DesktopList = Utils.LoadStringList(iniDesktopFileName);
            }
            else
            {
                //make default
                DesktopList.Add("Desktop 1");
                DesktopList.Add("Desktop 2");
                DesktopList.Add("Desktop 3");
                DesktopList.Add("Desktop 4");
                DesktopList.Add("Desktop 5a");
            }
            //eventhandler will update the ini.
            textBox1.Text = DesktopList[0];
            textBox2.Text = DesktopList[1];
            textBox3.Text = DesktopList[2];
            textBox4.Text = DesktopList[3];
            textBox5.Text = DesktopList[4];
        }


        /// <summary>
        /// Looks the link up by list index, so the index stored in an IconOnCanvas must still match
        /// LinkList1's order.
        /// </summary>
        static public void Launch(int i)
        {
            string fn = LinkList1[i].FullName;
            Utils.RunApplication(fn);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Canvas_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] ss = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Only a single dropped item is accepted, and a multi-file drop is ignored.
                if (ss.Length == 1)
                {
                    string filename = ss[0];
                    // A shortcut is replaced by its target, so the stored link, its icon and its
                    // launch all use the real file or folder.
                    if (filename.EndsWith("lnk"))
                    {
                        //param is not a TargetPath
                        IWshShell shell = new WshShell();
                        IWshShortcut shortcut = shell.CreateShortcut(filename) as IWshShortcut;                        
                        if (shortcut != null)
                        {
                            filename = shortcut.TargetPath; //only this is active
                        }
                    }

                    MyLink ML = new MyLink(filename);

                    // The position is in window coordinates and is used directly as the icon's
                    // left and top margin.
                    double mouseX = e.GetPosition(this).X;
                    double mouseY = e.GetPosition(this).Y;

                    ML.X = mouseX;
                    ML.Y = mouseY;
                    LinkList1.Add(ML);

                    // Saving here writes the XML and regenerates the .tiff, which also fetches
                    // this new link's icon.
                    LinkList1.Save(iniFileName);

                    IconOnCanvas IOC = new IconOnCanvas();
                    IOC.IconImage.Source = ML.MyIcon;
                    IOC.IconTextBox.Text = ML.FriendlyName;
                    IOC.ToolTip = ML.FullName;
                    // The new link was appended, so its index is the last one in the list.
                    IOC.ThisListIndex = LinkList1.IndexOf(ML);
                    //position
                    IOC.Margin = new Thickness(mouseX, mouseY, 0, 0);
                    Canvas1.Children.Add(IOC);
                }
            }
        }
        
        private void Button_DragMe(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Canvas1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            InternalDrag = false;
            // Only a press directly on an icon starts an internal drag; presses on other canvas
            // content leave normal handling alone.
            itemDragged = e.Source as UIElement;
            if (!(itemDragged is IconOnCanvas))
            {
                itemDragged = null;
                return;
            }

            Point pos = e.GetPosition(this);
            // For example, a press at (100,50) on an icon whose margin is (80,40) gives an offset
            // of (20,10).
            offsetX = pos.X - (itemDragged as IconOnCanvas).Margin.Left ;
            offsetY = pos.Y - (itemDragged as IconOnCanvas).Margin.Top ;
            InternalDrag = true;
            e.Handled = true;
        }

        private void Canvas1_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!InternalDrag) return;
            // Keeps the icon's grip point under the pointer: with offset (20,10), moving to
            // (150,90) sets the margin to (130,80).
            if (itemDragged == null) { InternalDrag = false; return; }

            Point pos = e.GetPosition(this);           
            (itemDragged  as IconOnCanvas).Margin = new Thickness(pos.X - offsetX, pos.Y - offsetY, 0, 0);
        }

        private void Canvas1_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (InternalDrag) //you have been dragging around
            {
                int thisIndex = (itemDragged as IconOnCanvas).ThisListIndex;
                // The drop test uses the pointer position, while the stored coordinates below use
                // the icon's margin.
                Point pos = e.GetPosition(this);//Window //canvas would be 0,0  at the moment of MouseButtonUp         
                //pos is a better estimate !! 
                //IconOnCanvas.Margin is event a little further away

                // delete?
                bool isIn = (pos.X >= trash.Margin.Left) //don't use .Left
                && (pos.X <= trash.Margin.Left + trash.Width)
                && (pos.Y >= trash.Margin.Top)
                && (pos.Y <= trash.Margin.Top + trash.Height);
                // Deleting only happens when the pointer is inside the trash rectangle and the
                // user confirms; otherwise the icon stays where it was dropped.
                if (isIn)
                {
                    MessageBoxResult result = MessageBox.Show("Do you want to delete this shortcut?", "Confirmation", MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        // After RemoveAt, every link after thisIndex moves down one place. The
                        // loop below shifts the matching icon indexes, e.g. deleting 2 of 5 turns
                        // icons 3 and 4 into 2 and 3.
                        LinkList1.RemoveAt(thisIndex);

                        Canvas1.Children.Remove(itemDragged); //visual
                        itemDragged = null;
                        //ThisListIndexes beyond deletion index are now decreased by one
                        foreach (UIElement ui in Canvas1.Children)
                        {
                            if ((ui is IconOnCanvas) && (ui as IconOnCanvas).ThisListIndex > thisIndex)
                            {
                                (ui as IconOnCanvas).ThisListIndex--;
                            }
                        }
                    }
                }
                else
                {
                    // The margin is the icon's top-left corner, the same value MakeNewIocList uses
                    // to restore the icon's position.
                    double mouseX =(itemDragged as IconOnCanvas).Margin.Left;
                    double mouseY =(itemDragged as IconOnCanvas).Margin.Top;

                    LinkList1[thisIndex].X = mouseX;
                    LinkList1[thisIndex].Y = mouseY;
                }

                // Runs after both a move and a delete, and also after a declined delete, so the
                // file always matches the list.
                LinkList1.Save(iniFileName);

                itemDragged = null;
                InternalDrag = false;
            }
        }

        /// <summary>
        /// Adds one icon per link, with ThisListIndex equal to the link's position. This is the
        /// state later deletes and launches depend on.
        /// </summary>
        private void MakeNewIocList()
        {
            for (int i = 0; i < LinkList1.Count; i++)
            {
                MyLink ML = LinkList1[i];
                IconOnCanvas IOC = new IconOnCanvas();
                IOC.IconImage.Source = ML.MyIcon;
                IOC.IconTextBox.Text = ML.FriendlyName;
                IOC.ToolTip = ML.FullName;
                // check if missing
                string f = ML.FullName;
                // A missing target keeps its icon but gets a warning in the tooltip, e.g. a moved
                // or deleted file.
                if ((f == string.Empty) || !File.Exists(f) && !Directory.Exists(f))
                {
                    IOC.ToolTip += " !! ** File does not exist";
                }
                //position
                IOC.Margin = new Thickness(ML.X, ML.Y, 0, 0);
                IOC.ThisListIndex = i;
                Canvas1.Children.Add(IOC);
            }
        }

        /// <summary>
        /// Only IconOnCanvas children are removed, so the canvas's other elements, such as the
        /// trash, stay in place.
        /// </summary>
        private void RemoveIocList()
        {
            //need a list (copy)
            List<IconOnCanvas> ICList = new List<IconOnCanvas>();
            // Items are collected first because removing from Canvas1.Children while enumerating
            // it would invalidate the enumerator.
            foreach (UIElement ui in Canvas1.Children)
            {
                if (ui is IconOnCanvas)
                {
                    ICList.Add(ui as IconOnCanvas);
                }
            }
            for (int i = 0; i < ICList.Count; i++)
            {
                Canvas1.Children.Remove(ICList[i]); //visual
            }
        }

        /// <summary>
        /// Replaces the shared list and all icons with those of another desktop file. Any load
        /// failure is swallowed. A missing file leaves the list empty. A missing .tiff leaves the
        /// loaded links with no stored icon, so those icons are fetched again on first use.
        /// </summary>
        private void SwitchIniFile(string newIniFileName)
        {
            // Re-selecting the active desktop keeps the current list and icons.
            if (newIniFileName == iniFileName) return; //unchanged;
            iniFileName = newIniFileName; //string
            LinkList1.Clear();//old data
            RemoveIocList(); //old iconlist
            try
            {
                MyLinkListExtensions.Load(ref LinkList1, iniFileName);
            }
            catch { }
            MakeNewIocList();
        }

        private void radioButton1_Checked(object sender, RoutedEventArgs e)
        {
            if (componentIsInitialized)//can happen before InitializeComponent
            {
                SwitchIniFile(iniFile1Name);             
            }
        }

        private void radioButton2_Checked(object sender, RoutedEventArgs e)
        {
            SwitchIniFile(iniFile2Name);
        }

        private void radioButton3_Checked(object sender, RoutedEventArgs e)
        {
            SwitchIniFile(iniFile3Name);
        }

        private void radioButton4_Checked(object sender, RoutedEventArgs e)
        {
            SwitchIniFile(iniFile4Name);
        }

        private void radioButton5_Checked(object sender, RoutedEventArgs e)
        {
            SwitchIniFile(iniFile5Name);
        }

        /// <summary>
        /// Each name box writes its own entry and then rewrites the whole names file. The
        /// constructor's assignments go through these handlers too.
        /// </summary>
        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DesktopList.Count > 0)
            {
                DesktopList[0] = textBox1.Text;
                Utils.SaveStringList(DesktopList, iniDesktopFileName);
            }
        }

        private void textBox2_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DesktopList.Count > 0)
            {
                DesktopList[1] = textBox2.Text;
                Utils.SaveStringList(DesktopList, iniDesktopFileName);
            }

        }

        private void textBox3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DesktopList.Count > 0)
            {
                DesktopList[2] = textBox3.Text;
                Utils.SaveStringList(DesktopList, iniDesktopFileName);
            }

        }

        private void textBox4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DesktopList.Count > 0)
            {
                DesktopList[3] = textBox4.Text;
                Utils.SaveStringList(DesktopList, iniDesktopFileName);
            }

        }

        private void textBox5_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (DesktopList.Count > 0)
            {
                DesktopList[4] = textBox5.Text;
                Utils.SaveStringList(DesktopList, iniDesktopFileName);
            }

        }


        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // F5 refreshes every icon from the file system and then reloads the active desktop.
            if (Keyboard.IsKeyDown(Key.F5))
            {
                // Clearing the cached icons makes Save below fetch each one again through
                // GetIconFn, so the rewritten .tiff holds current icons.
                foreach (MyLink ml in LinkList1) { ml.MyIcon = null; }
                LinkList1.Save(iniFileName);
                LinkList1.Clear();//old data
                RemoveIocList(); //old iconlist
                try
                {
                    MyLinkListExtensions.Load(ref LinkList1, iniFileName);
                }
                catch { }
                MakeNewIocList(); // LinkList1 is now loaded from scratch
            }
        }
    }
}
