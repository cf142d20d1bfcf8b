// Stand-in for .NET MAUI: VisualElement, View and the controls the app uses (Label, Button, ImageButton,
// Entry, Picker, CheckBox, Switch, Image, ActivityIndicator, BoxView, WebView) and tap gestures —
// written for this project. The Send* methods are what a touch on the phone does; the console screen calls them.
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    public abstract class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), null);

        ResourceDictionary resources;

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        /// <summary>
        /// Background, WidthRequest and HeightRequest are plain properties here, not bindable as in
        /// MAUI, so bindings and styles can't reach them.
        /// </summary>
        public Brush Background { get; set; }
        public double WidthRequest { get; set; } = -1;
        public double HeightRequest { get; set; } = -1;

        public ResourceDictionary Resources { get => resources ??= new ResourceDictionary(); set => resources = value; }
        internal override ResourceDictionary LocalResources => resources;
    }

    public abstract class View : VisualElement, IView
    {
        readonly ObservableCollection<IGestureRecognizer> gestureRecognizers = new();

        protected View()
        {
            gestureRecognizers.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null) foreach (var g in e.NewItems.OfType<Element>()) AddLogicalChild(g);
            };
        }

        /// <summary>
        /// Margin and the two layout options are plain properties here but bindable in MAUI.
        /// </summary>
        public Thickness Margin { get; set; }
        public LayoutOptions HorizontalOptions { get; set; } = LayoutOptions.Fill;
        public LayoutOptions VerticalOptions { get; set; } = LayoutOptions.Fill;
        public IList<IGestureRecognizer> GestureRecognizers => gestureRecognizers;
    }

    public interface IGestureRecognizer { }

    public abstract class GestureRecognizer : Element, IGestureRecognizer { }

    public sealed class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        /// <summary>
        /// There is no Command or NumberOfTapsRequired here; MAUI's recognizer has both and runs
        /// Command on a tap.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer));

        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

        public event EventHandler<TappedEventArgs> Tapped;

        /// <summary>A tap on <paramref name="sender"/> (the view holding this recognizer): raises Tapped.</summary>
        public void SendTapped(View sender)
        {
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    [ContentProperty(nameof(Text))]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        /// <summary>
        /// FontSize, FontAttributes, the text alignments and TextTransform are plain properties
        /// here but bindable in MAUI; the styling properties of Button, ImageButton and Picker
        /// below are the same.
        /// </summary>
        public double FontSize { get; set; } = 14;
        public FontAttributes FontAttributes { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public TextTransform TextTransform { get; set; }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button));
        /// <summary>
        /// There is no Command property here, so a click only raises Clicked; MAUI's Button also
        /// runs Command with CommandParameter.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public double FontSize { get; set; } = 14;
        public FontAttributes FontAttributes { get; set; }
        public Color BorderColor { get; set; }
        public double BorderWidth { get; set; } = -1;
        public int CornerRadius { get; set; } = -1;
        public Thickness Padding { get; set; }
        public TextTransform TextTransform { get; set; }

        public event EventHandler Clicked;

        /// <summary>A click: raises Clicked.</summary>
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton));
        /// <summary>
        /// As on Button, there is no Command here.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public Color BorderColor { get; set; }
        public double BorderWidth { get; set; } = -1;
        public int CornerRadius { get; set; } = -1;
        public Thickness Padding { get; set; }

        public event EventHandler Clicked;

        /// <summary>A click: raises Clicked.</summary>
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// These args are empty here; in MAUI they carry OldTextValue and NewTextValue.
    /// </summary>
    public class TextChangedEventArgs : EventArgs { }

    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs()));
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Keyboard Keyboard { get; set; } = Keyboard.Default;

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public bool IsPassword { get; set; }
    }

    public class Picker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null,
            propertyChanged: (b, o, n) => ((Picker)b).ItemsSourceChanged());
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).IndexChanged(), coerceValue: (b, v) => ((Picker)b).CoerceIndex((int)v));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).ItemChanged(n));
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker));

        BindingBase itemDisplayBinding;
        readonly ObservableCollection<string> items = new();

        public Picker()
        {
            items.CollectionChanged += (s, e) => { if (ItemsSource == null) SelectedIndex = CoerceIndex(SelectedIndex); };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public IList<string> Items => items;
        public double FontSize { get; set; } = 14;

        /// <summary>How an item of ItemsSource is shown: a binding path read on the item.</summary>
        public BindingBase ItemDisplayBinding
        {
            get => itemDisplayBinding;
            set { itemDisplayBinding = value; ItemsSourceChanged(); }
        }

        public event EventHandler SelectedIndexChanged;

        void ItemsSourceChanged()
        {
            // Setting ItemsSource to null keeps the old Items here, and changes inside an
            // observable ItemsSource are not followed; MAUI clears Items in the first case and
            // tracks such changes in the second.
            if (ItemsSource == null) return;
            items.Clear();
            foreach (var item in ItemsSource) items.Add(DisplayOf(item));
            int i = SelectedItem == null ? -1 : ItemsSource.IndexOf(SelectedItem);
            SelectedIndex = i;
        }

        string DisplayOf(object item)
        {
            if (item == null) return null;
            if (itemDisplayBinding is Binding b && !string.IsNullOrEmpty(b.Path) && b.Path != ".")
            {
                var probe = new Label { BindingContext = item };
                probe.SetBinding(Label.TextProperty, new Binding(b.Path, stringFormat: b.StringFormat));
                return probe.Text;
            }
            return item.ToString();
        }

        int CoerceIndex(int i)
        {
            int count = ItemsSource?.Count ?? items.Count;
            return i < -1 ? -1 : i >= count ? count - 1 : i;
        }

        void IndexChanged()
        {
            int i = SelectedIndex;
            object item = i < 0 ? null : ItemsSource != null ? ItemsSource[i] : items[i];
            SetValueCore(SelectedItemProperty, item, true);
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        void ItemChanged(object item)
        {
            int i = item == null ? -1 : ItemsSource != null ? ItemsSource.IndexOf(item) : items.IndexOf(item as string);
            SetValueCore(SelectedIndexProperty, i, true);
        }
    }

    /// <summary>
    /// These args are empty here, as are ToggledEventArgs; in MAUI both carry the new Value.
    /// </summary>
    public class CheckedChangedEventArgs : EventArgs { }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs()));

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        /// <summary>
        /// Color is a plain property here but bindable in MAUI, as are Switch's OnColor and
        /// ThumbColor, Image.Aspect, and the Color of ActivityIndicator and BoxView.
        /// </summary>
        public Color Color { get; set; }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    public class ToggledEventArgs : EventArgs { }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs()));

        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
        public Color OnColor { get; set; }
        public Color ThumbColor { get; set; }

        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get; set; }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityIndicator), false);
        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; }
    }

    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(WebViewSource), typeof(WebView));
        public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    }
}
