using Xamarin.Forms;

namespace BradaLio
{
    public class GeoWebView : WebView
    {
    }
}
