/*
 * A canvas icon that stores the index of its entry in MainWindow.LinkList1 and launches that entry
 * when double-clicked.
 */
namespace WpfApplication1
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class IconOnCanvas : UserControl
    {
        public IconOnCanvas()
        {
            this.InitializeComponent();
        }

        public int ThisListIndex { get; set; }
        
        private void Button_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            MainWindow.Launch(this.ThisListIndex);
        }
    }
}
