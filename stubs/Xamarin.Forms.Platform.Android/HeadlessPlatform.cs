// Stand-in for the page renderers of Xamarin.Forms.Platform.Android, with no native views: it shows pages as
// a renderer would (IsPlatformEnabled, Appearing/Disappearing for the main page, navigation, tabs and popups),
// prints each page that shows with its texts, prints and answers alerts and action sheets, and creates the
// renderers registered with [assembly: ExportRenderer] for the elements of a shown page.
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class HeadlessPlatform
    {
        static readonly object Subscriber = new object();
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> Renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static Page _mainPage;

        // Button texts to press for the next alerts and action sheets, in order. When it is empty, an alert
        // is answered with its accept button (else its cancel button) and an action sheet with its first option.
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        // One line of output: pages, alerts, and the toasts and loading lines of the dialog stand-ins.
        public static void Print(string line) => Console.WriteLine(line);

        public static Task<bool> Alert(string title, string message, string accept, string cancel)
        {
            var args = new AlertArguments(title, message, accept, cancel);
            ShowAlert(args);
            return args.Result.Task;
        }

        // The renderer made for a shown element, as Platform.GetRenderer gives it on Android.
        public static IVisualElementRenderer GetRenderer(VisualElement element) => Renderers.TryGetValue(element, out var renderer) ? renderer : null;

        // For the popup stand-in: a popup shows over the current page, which does not disappear.
        public static void ShowPopup(Page page) => Show(page, "[popup]");

        public static void HidePopup(Page page)
        {
            Hide(page);
            DisposeRenderers(page);
        }

        internal static void Init()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (_, args) => ShowAlert(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (_, args) => ShowActionSheet(args));
        }

        internal static void Load(Application application)
        {
            application.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    SetMainPage(application.MainPage);
            };
            SetMainPage(application.MainPage);
        }

        static void SetMainPage(Page page)
        {
            if (_mainPage != null)
            {
                Hide(_mainPage);
                DisposeRenderers(_mainPage);
            }
            _mainPage = page;
            if (page != null)
                Show(page, "[page]");
        }

        static void ShowAlert(AlertArguments args)
        {
            Print($"[alert] {args.Title}: {args.Message} [{args.Accept}] [{args.Cancel}]");
            Answer(args.Accept ?? args.Cancel, answer => args.SetResult(args.Accept != null && answer == args.Accept));
        }

        static void ShowActionSheet(ActionSheetArguments args)
        {
            Print($"[action sheet] {args.Title}: {string.Join(" | ", args.Buttons)} [{args.Destruction}] [{args.Cancel}]");
            Answer(args.Buttons.FirstOrDefault() ?? args.Cancel, args.SetResult);
        }

        static void Answer(string fallback, Action<string> setResult)
        {
            var answer = Answers.TryDequeue(out var queued) ? queued : fallback;
            Print($"  answered: {answer}");
            Device.BeginInvokeOnMainThread(() => setResult(answer));
        }

        static void Show(Page page, string kind)
        {
            Attach(page, kind);
            page.SendAppearing(); // also reaches the current page of a navigation or tabbed page
        }

        static void Hide(Page page)
        {
            Detach(page);
            page.SendDisappearing();
        }

        static void Attach(Page page, string kind)
        {
            var tabs = page is TabbedPage tabbed ? " tabs: " + string.Join(" | ", tabbed.Children.Select(p => p.Title)) : "";
            Print($"{kind} {page.GetType().FullName} \"{page.Title}\"{tabs}");
            page.DescendantAdded += OnDescendantAdded;
            foreach (var element in new Element[] { page }.Concat(page.Descendants()))
                Enable(element);
            if (page is IPageContainer<Page> container)
            {
                page.PropertyChanging += OnCurrentPageChanging;
                page.PropertyChanged += OnCurrentPageChanged;
                if (page is NavigationPage navigation)
                    navigation.Popped += OnPopped;
                if (container.CurrentPage != null)
                    Attach(container.CurrentPage, kind);
            }
            else
                PrintTexts(page);
        }

        static void Detach(Page page)
        {
            page.DescendantAdded -= OnDescendantAdded;
            page.PropertyChanging -= OnCurrentPageChanging;
            page.PropertyChanged -= OnCurrentPageChanged;
            if (page is NavigationPage navigation)
                navigation.Popped -= OnPopped;
            var current = (page as IPageContainer<Page>)?.CurrentPage;
            if (current != null)
                Detach(current);
        }

        // A push, a pop or a tab change: the old current page disappears, the new one appears.
        static void OnCurrentPageChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == "CurrentPage" && ((IPageContainer<Page>)sender).CurrentPage is Page old)
                Hide(old);
        }

        static void OnCurrentPageChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentPage" && ((IPageContainer<Page>)sender).CurrentPage is Page current)
                Show(current, "[page]");
        }

        static void OnPopped(object sender, NavigationEventArgs e) => DisposeRenderers(e.Page);

        static void OnDescendantAdded(object sender, ElementEventArgs e) => Enable(e.Element);

        static void Enable(Element element)
        {
            if (!(element is VisualElement visual))
                return;
            visual.IsPlatformEnabled = true;
            if (Renderers.TryGetValue(visual, out _))
                return;
            var type = Registrar.Registered.GetHandlerType(visual.GetType());
            if (type == null || !typeof(IVisualElementRenderer).IsAssignableFrom(type))
                return;
            var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, Forms.Context);
            Renderers.Add(visual, renderer);
            renderer.SetElement(visual);
        }

        static void DisposeRenderers(Element root)
        {
            foreach (var element in new[] { root }.Concat(root.Descendants()).OfType<VisualElement>())
                if (Renderers.TryGetValue(element, out var renderer))
                {
                    Renderers.Remove(element);
                    renderer.Dispose();
                }
        }

        static void PrintTexts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            var text = element switch
            {
                Label label => "label: " + (label.Text ?? string.Concat(label.FormattedText?.Spans.Select(s => s.Text) ?? new string[0])),
                Button button => "button: " + button.Text,
                Entry entry => "entry: " + entry.Placeholder,
                _ => null,
            };
            if (text != null && !text.EndsWith(": "))
                Print("  " + text);
            foreach (var child in ((IElementController)element).LogicalChildren)
                PrintTexts(child);
        }
    }
}
