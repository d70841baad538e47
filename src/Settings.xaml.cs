/*
 * Settings page code-behind that only loads its XAML tree; no page logic is defined here.
 */
using System.Windows;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using TransparencyTile.Resources;

namespace TransparencyTile
{
    public partial class Settings : PhoneApplicationPage
    {
        public Settings()
        {
            InitializeComponent();
        }
    }
}
