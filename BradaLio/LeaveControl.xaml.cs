/*
 * Content view whose layout is defined entirely by its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BradaLio
{
    public partial class LeaveControl : ContentView
    {
        public LeaveControl()
        {
            InitializeComponent();
        }
    }
}
