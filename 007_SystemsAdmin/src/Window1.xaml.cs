using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using SystemsAdmin.Properties;

namespace SystemsAdmin
{
    /// <summary>
    /// The domain's computers, with their state as their pings answer, and what can be done to the
    /// selected one.
    /// </summary>
    public partial class Window1 : Window
    {
        public Window1()
        {
            InitializeComponent();
            ComputersList.ItemsSource = Computer.GetComputersInDomain(Settings.Default.Domain, null);
        }

        private void WithSelected(Action<Computer> action)
        {
            Computer selected = ComputersList.SelectedItem as Computer;
            if (selected != null)
                action(selected);
        }

        private void TurnOnBtn_Click(object sender, RoutedEventArgs e)
        {
            WithSelected(computer => computer.TurnOn());
        }

        private void RemoteDesktopBtn_Click(object sender, RoutedEventArgs e)
        {
            WithSelected(computer => Process.Start(computer.GenerateRdpFile()));
        }

        private void RefreshBtn_Click(object sender, RoutedEventArgs e)
        {
            // The ping waits for its answer, so it runs off the window's thread.
            WithSelected(computer => new Thread(computer.Refresh).Start());
        }

        private void CopyFolderBtn_Click(object sender, RoutedEventArgs e)
        {
            WithSelected(computer => ResultTxt.Text = computer.CopyFolder(SourceTxt.Text, DestinationTxt.Text));
        }

        private void CopyFilesBtn_Click(object sender, RoutedEventArgs e)
        {
            WithSelected(computer => ResultTxt.Text = computer.CopyFiles(SourceTxt.Text, DestinationTxt.Text));
        }
    }
}
