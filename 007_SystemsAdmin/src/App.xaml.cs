/*
 * Starts the WPF application: Main creates the App, points it at Window1.xaml as the first window,
 * then Run shows that window and blocks until the application exits.
 */
#pragma warning disable 1591

namespace SystemsAdmin {
    
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.STAThreadAttribute()]
        public static void Main() {
            SystemsAdmin.App app = new SystemsAdmin.App();
            // Must come before Run, because Run reads StartupUri to open the first window.
            app.InitializeComponent();
            app.Run();
        }
    }
}
