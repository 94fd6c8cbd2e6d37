// Stand-in for Xamarin.Forms.Platform.Android's FormsAppCompatActivity and SearchBarRenderer: what renderers do for a page, with no drawing.
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        Application application;
        Shell shell;
        bool started, paused;

        public Page CurrentPage { get; private set; }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            Application.Current = application;
            application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Present(); };
            application.ModalPushed += (s, e) => Present();
            application.ModalPopped += (s, e) => Present();
            Present();
        }

        public Page Present()
        {
            var main = application?.MainPage;
            if (main == null || IsFinishing)
                return null;
            main.IsPlatformEnabled = true;
            var page = main;
            if (main is Shell s)
            {
                if (s != shell)
                {
                    shell = s;
                    s.Navigated += (o, e) => Device.BeginInvokeOnMainThread(() => Present());
                }
                if (s.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                    content.GetOrCreateContent();
                page = s.CurrentPage ?? s;
            }
            else if (main is NavigationPage nav)
                page = nav.CurrentPage;
            if (main.Navigation.ModalStack.LastOrDefault() is Page modal)
                page = modal is NavigationPage mnav ? mnav.CurrentPage : modal;
            if (page != CurrentPage)
            {
                CurrentPage?.SendDisappearing();
                CurrentPage = page;
            }
            page.IsPlatformEnabled = true;
            page.SendAppearing();
            return page;
        }

        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }

        protected internal override void OnStart()
        {
            base.OnStart();
            if (!started)
                application?.SendStart();
            started = true;
        }

        protected internal override void OnResume()
        {
            base.OnResume();
            if (paused)
                application?.SendResume();
            paused = false;
        }

        protected internal override void OnPause()
        {
            paused = true;
            application?.SendSleep();
            base.OnPause();
        }
    }

    public class SearchBarRenderer : ViewGroup
    {
        public SearchBarRenderer(Context context) : base(context) { }

        public SearchBar Element { get; private set; }
        public SearchView Control { get; private set; }

        protected virtual SearchView CreateNativeControl() => new SearchView(Context);

        /// <summary>
        /// This only sets the background and creates the control. Unlike Xamarin.Forms, no
        /// OnElementChanged is raised, so subclasses get no element-change hook, and properties
        /// such as text and placeholder are not copied to the SearchView.
        /// </summary>
        public void SetElement(SearchBar element)
        {
            Element = element;
            SetBackgroundColor(element.BackgroundColor.ToAndroid());
            Control = CreateNativeControl();
            AddView(Control);
        }
    }
}
