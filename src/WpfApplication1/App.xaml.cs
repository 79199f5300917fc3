namespace WpfApplication1
{
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;

    [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
    public class App : System.Windows.Application
    {
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            this.StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
        }

        [STAThread, DebuggerNonUserCode]
        public static void Main()
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
