/*
 * Models one launcher link (path, display name, canvas position and icon) and a collection of
 * links. It also provides helpers to reorder, save and load that collection. Save writes the links
 * as XML, a backup of the previous file, and a multi-frame .tiff whose frame i is link i's icon.
 * Load reads both and pairs them back by position. Icons are produced lazily, so a link with no
 * stored icon gets one from GetIconFn on first access.
 */
using System;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.IO;

namespace WpfApplication1
{
    public class MyLink : INotifyPropertyChanged
    {
        private BitmapSource myIcon;

        public string FullName { get; set; }
        public string FriendlyName { get; set; }

        /// <summary>
        /// Caches the first icon it finds, so later reads reuse it until MyIcon is set again;
        /// setting it to null forces a fresh lookup.
        /// </summary>
        private BitmapSource GetMyIcon()
        {
            if (myIcon == null)
            {
                myIcon = GetIconFn.GetIcon(FullName);
            }
            return myIcon;
        }


        /// <summary>
        /// The icon is left out of the XML because Save stores icons separately in the .tiff.
        /// </summary>
        [XmlIgnore]
        public BitmapSource MyIcon
        {
            get { return GetMyIcon(); }
            set { myIcon = value; }
        }


        public double X { get; set; }
        public double Y { get; set; }


        private void SendPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged; 

        #endregion

        public MyLink()
        {
            FullName = "";
            FriendlyName = "";
            myIcon = null;
        }

        /// <summary>
        /// The display name falls back step by step. "C:\Tools\app.exe" gives "app". "C:\" has no
        /// file name, so the full path is used. An empty path becomes "xxxxxx".
        /// </summary>
        public MyLink(string fulln)
        {
            FullName = fulln;
            FriendlyName = System.IO.Path.GetFileNameWithoutExtension(fulln) ;
            if (FriendlyName == "") FriendlyName = FullName;
            if (FriendlyName == "") FriendlyName = "xxxxxx";
            myIcon = null;
        }

    }


    [Serializable()]
    public class MyLinkList :  ObservableCollection<MyLink>
    {


        public MyLinkList() //constructor
        {
            ;
        }



    }

    public static class MyLinkListExtensions
    {

        public static MyLinkList MakeTestList(this MyLinkList List1)
        {
            MyLink iob = new MyLink();
            iob.FullName = "Test1";
            MyLink iob2 = new MyLink();
            iob2.FullName = "Test2";
            List1.Add(iob);
            List1.Add(iob2);
            return List1;
        }

 
        /// <summary>
        /// Both indexes are clamped into range first, e.g. 7 in a 3-item list becomes 2.
        /// ObservableCollection.Move then moves the item rather than exchanging it: Swap(0,2) on
        /// [a,b,c] gives [b,c,a]. For adjacent indexes this is a true swap, which is how MoveUp and
        /// MoveDown use it.
        /// </summary>
        public static MyLinkList Swap(this MyLinkList List1, int index1, int index2)
        {
            if (index1 < 0) index1 = 0;
            if (index1 > List1.Count - 1) index1 = List1.Count - 1;
            if (index2 < 0) index2 = 0;
            if (index2 > List1.Count - 1) index2 = List1.Count - 1;
            if (index1 == index2)
            {
                return List1; // no swap
            }
            else
            {
                // rearrange icons
                List1.Move(index1, index2);
            }
            return List1;
        }

        public static MyLinkList Remove(this MyLinkList List1, int index)
        {
            List1.RemoveAt(index);
            return List1;
        }

        public static MyLinkList aInsert(this MyLinkList List1, int index, MyLink item)
        {
            List1.Insert(index, item);
            return List1;
        }

        /// <summary>
        /// Moving the first item up, or the last item down, leaves the list unchanged.
        /// </summary>
        public static MyLinkList MoveUp(this MyLinkList List1, int index)
        {
            int swapIndex = index - 1;
            if (swapIndex >= 0) List1.Swap(index, swapIndex);
            return List1;
        }

        public static MyLinkList MoveDown(this MyLinkList List1, int index)
        {
            int swapIndex = index + 1;
            if (swapIndex < List1.Count) List1.Swap(index, swapIndex);
            return List1;
        }

        /// <summary>
        /// Before writing, the previous XML file is renamed to ".old", replacing any older backup,
        /// so one earlier version is kept.
        /// </summary>
        public static void Save(this MyLinkList List1, string FileName)
        {
            string bakFn = Path.ChangeExtension(FileName, ".old");
            if (File.Exists(FileName))
            {
                if (File.Exists(bakFn))
                {
                    File.Delete(bakFn);
                }
                File.Move(FileName, bakFn);
            }

            using (FileStream fs = new FileStream(FileName, FileMode.Create))
            {
                XmlSerializer xser = new XmlSerializer(typeof(MyLinkList));
                xser.Serialize(fs, List1);
                fs.Flush();
                fs.Close();
            }

            // Reading MyIcon here triggers the lazy lookup for any link without a cached icon. The
            // frame order follows the list order, and Load depends on that.
            if (List1.Count == 0) return; //no icon to encode, so no .tiff
            //save icons
            TiffBitmapEncoder tBE = new TiffBitmapEncoder();
            foreach (MyLink ML in List1)
            {
                tBE.Frames.Add(BitmapFrame.Create(ML.MyIcon));
            }

            string tiffFn = Path.ChangeExtension(FileName, ".tiff");
            using (FileStream fs = new FileStream(tiffFn, FileMode.Create))
            {
                tBE.Save(fs);

            }

        }

        /// <summary>
        /// Reads the XML, then copies each entry into a fresh MyLink and refills the caller's list
        /// through the ref parameter. It throws FileNotFoundException when the XML file is missing.
        /// </summary>
        public static MyLinkList Load(ref MyLinkList List1, string FileName)
        {
            if (!File.Exists(FileName))
                throw new FileNotFoundException("InputFile not Found ", FileName);

            MyLinkList ListForSerialization=new MyLinkList();
            using (FileStream fs = new FileStream(FileName, FileMode.Open))
            {
                XmlSerializer Xs = new XmlSerializer(typeof(MyLinkList));
                ListForSerialization = (MyLinkList)Xs.Deserialize(fs);
                fs.Close();
            }

            // The caller's list is cleared only after deserialization succeeds, so a malformed XML
            // file leaves its previous contents in place.
            List1.Clear();
            foreach (MyLink ML in ListForSerialization)
            {
               MyLink newML=new MyLink();
               newML.FullName=ML.FullName;
               newML.FriendlyName= ML.FriendlyName;
               newML.X=ML.X;
               newML.Y=ML.Y;
               newML.MyIcon = null;
               List1.Add(newML);
            }

            if (List1.Count == 0) return List1; //an empty list is saved without a .tiff
            //load icons
            TiffBitmapDecoder tBD;
            string tiffFn = Path.ChangeExtension(FileName, ".tiff");
            using (Stream s = new FileStream(tiffFn, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // OnLoad reads all frames before the stream is closed by the using block.
                tBD = new TiffBitmapDecoder(s, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            }
            for (int i = 0; i < List1.Count; i++)
            {
                // Frame i becomes link i's icon, matching the order Save wrote them in.
                List1[i].MyIcon = tBD.Frames[i];
            }
            return List1;
        }

    }

}
