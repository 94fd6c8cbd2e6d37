// Stand-in for Android.Views and Android.Widget: a view tree that keeps the backgrounds, flags and layers set on it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Top = 48,
        Bottom = 80,
        Center = 17
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LightStatusBar = 8192
    }

    [Flags]
    public enum StatusBarVisibility { Visible = 0, Hidden = 1 }

    public enum LayerType { None = 0, Software = 1 }

    public class View
    {
        public View(Context context) { Context = context; }

        public Context Context { get; }
        public int Id { get; set; }
        public View Parent { get; internal set; }
        public Drawable Background { get; private set; }
        public bool ClipToPadding { get; private set; } = true;
        public LayerType LayerType { get; private set; }
        public Paint LayerPaint { get; private set; }
        public StatusBarVisibility SystemUiVisibility { get; set; }

        /// <summary>
        /// This always replaces the background, while Android recolours an existing ColorDrawable
        /// in place.
        /// </summary>
        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public void SetBackground(Drawable background) => Background = background;
        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;
        public void SetLayerType(LayerType layerType, Paint paint) { LayerType = layerType; LayerPaint = paint; }

        /// <summary>
        /// Here an id of 0 gives null without searching, where Android does that for NO_ID, which
        /// is -1.
        /// </summary>
        public View FindViewById(int id) => id == 0 ? null : Find(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;

        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        /// <summary>
        /// A child that already has a parent is attached again here, where Android throws
        /// IllegalStateException.
        /// </summary>
        public virtual void AddView(View child)
        {
            child.Parent = this;
            children.Add(child);
        }

        internal override View Find(int id)
        {
            if (Id == id) return this;
            foreach (var c in children)
                if (c.Find(id) is View v) return v;
            return null;
        }
    }

    public class Window
    {
        public Window(Context context) { DecorView = new ViewGroup(context); }
        public View DecorView { get; }
    }
}

namespace Android.Widget
{
    public class LinearLayout : Android.Views.ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class SearchView : LinearLayout
    {
        public SearchView(Context context) : base(context)
        {
            AddView(new Android.Views.View(context) { Id = context.Resources.GetIdentifier("android:id/search_plate", null, null) });
        }
    }
}
