// Stand-in for the XamEffects library: the touch colour, the tap command (a TapGestureRecognizer
// running the bound command) and the setting that lets a layout take its children's touches.
using System.Windows.Input;
using Xamarin.Forms;

namespace XamEffects
{
    public static class TouchEffect
    {
        /// <summary>
        /// The colour is only stored in this stub, whereas XamEffects draws it as the touch
        /// feedback of the view.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.CreateAttached("Color", typeof(Color), typeof(TouchEffect), Color.Default);

        public static Color GetColor(BindableObject view) => (Color)view.GetValue(ColorProperty);
        public static void SetColor(BindableObject view, Color value) => view.SetValue(ColorProperty, value);
    }

    public static class Commands
    {
        public static readonly BindableProperty TapProperty =
            BindableProperty.CreateAttached("Tap", typeof(ICommand), typeof(Commands), null, propertyChanged: TapChanged);

        static readonly BindableProperty RecognizerProperty =
            BindableProperty.CreateAttached("Recognizer", typeof(TapGestureRecognizer), typeof(Commands), null);

        public static ICommand GetTap(BindableObject view) => (ICommand)view.GetValue(TapProperty);
        public static void SetTap(BindableObject view, ICommand value) => view.SetValue(TapProperty, value);

        static void TapChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is View view))
                return;
            var tap = (TapGestureRecognizer)view.GetValue(RecognizerProperty);
            if (tap == null)
            {
                tap = new TapGestureRecognizer();
                view.SetValue(RecognizerProperty, tap);
                view.GestureRecognizers.Add(tap);
            }
            tap.Command = (ICommand)newValue;
        }
    }

    public static class EffectsConfig
    {
        // True makes the children of a layout input-transparent, so its own tap gets their touches.
        public static readonly BindableProperty ChildrenInputTransparentProperty =
            BindableProperty.CreateAttached("ChildrenInputTransparent", typeof(bool), typeof(EffectsConfig), false, propertyChanged: Changed);

        public static bool GetChildrenInputTransparent(BindableObject view) => (bool)view.GetValue(ChildrenInputTransparentProperty);
        public static void SetChildrenInputTransparent(BindableObject view, bool value) => view.SetValue(ChildrenInputTransparentProperty, value);

        static void Changed(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is Layout layout))
                return;
            foreach (var child in layout.Children)
                ((VisualElement)child).InputTransparent = (bool)newValue;
            layout.ChildAdded -= ChildAdded;
            if ((bool)newValue)
                layout.ChildAdded += ChildAdded;
        }

        static void ChildAdded(object sender, ElementEventArgs e)
        {
            if (e.Element is VisualElement child)
                child.InputTransparent = true;
        }
    }
}

namespace XamEffects.Droid
{
    public static class Effects
    {
        // The Android half registers its effect renderers; the headless platform has none.
        public static void Init() { }
    }
}
