// Stands in for the Android head's renderers: shows the current screen as numbered text and acts on its elements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using InputKitCheckBox = Plugin.InputKit.Shared.Controls.CheckBox;

namespace BriraLio.Host
{
    /// <summary>
    /// One numbered element of the rendered screen.
    /// </summary>
    public sealed class ScreenItem
    {
        public int Number { get; internal set; }

        /// <summary>
        /// button, image button, tap, entry, editor, date, check, switch, row, menu, toolbar or answer.
        /// </summary>
        public string Kind { get; internal set; }

        public string Text { get; internal set; }

        /// <summary>
        /// What it acts on: the view, cell, list item, toolbar item, flyout item or dialog arguments.
        /// </summary>
        public object Target { get; internal set; }

        internal Action TapAction { get; set; }
    }

    /// <summary>
    /// The screen: the top popup, else the top modal page, else the current page of the Shell or
    /// NavigationPage; an alert or action sheet covers it until answered. Call on the main thread.
    /// </summary>
    public sealed class Screen : IDisposable
    {
        private readonly List<object> dialogs = new List<object>();

        private readonly List<ScreenItem> items = new List<ScreenItem>();

        private List<Page> shown = new List<Page>();

        private StringBuilder text = new StringBuilder();

        private int depth;

        private int quiet;

        /// <summary>
        /// Starts collecting the alerts and action sheets the pages show.
        /// </summary>
        public Screen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, arguments) => AddDialog(arguments));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, arguments) => AddDialog(arguments));
        }

        /// <summary>
        /// The numbered elements of the last Render.
        /// </summary>
        public IReadOnlyList<ScreenItem> Items => items;

        public bool HasDialog => TopDialog() != null;

        public Page CurrentPage => Chain().LastOrDefault();

        /// <summary>
        /// The pages on screen, outermost first: the top modal page or MainPage, the pages they
        /// show (Shell, NavigationPage, ...) and the top popup.
        /// </summary>
        public static List<Page> Chain()
        {
            var chain = new List<Page>();
            Page main = Application.Current?.MainPage;
            var modals = main?.Navigation.ModalStack;
            for (Page page = modals?.Count > 0 ? modals.Last() : main; page != null; page = Inner(page))
            {
                chain.Add(page);
            }
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                // Only the top popup joins the chain, so Render lists only the popup's elements
                // and Tap can reach nothing beneath it; on Android a popup page is drawn over the
                // pages below, which stay visible around it.
                chain.Add(popups[popups.Count - 1]);
            }
            return chain;
        }

        /// <summary>
        /// The renderers' part, done whenever the main thread runs idle: pages become platform
        /// enabled (which sends their pending alerts), get appearing and disappearing as they come
        /// and go, and are laid out at the screen size.
        /// </summary>
        public void Update()
        {
            var application = Application.Current;
            if (application?.MainPage == null)
            {
                return;
            }
            var chain = Chain();
            var pages = new List<Page>(chain.Concat(application.MainPage.Navigation.ModalStack));
            CollectPages(application, pages);
            pages.Where(page => !page.IsPlatformEnabled).ToList().ForEach(page => page.IsPlatformEnabled = true);
            Enumerable.Reverse(shown).Where(page => !chain.Contains(page)).ToList().ForEach(page => page.SendDisappearing());
            var bounds = new Rectangle(0, 0, FormsSetup.ScreenWidth, FormsSetup.ScreenHeight);
            foreach (var page in chain)
            {
                page.SendAppearing();
                if (page.Bounds != bounds)
                {
                    page.Layout(bounds);
                }
            }
            shown = chain;
        }

        /// <summary>
        /// The screen as text: a "== ... ==" head line, numbered elements ("   3  [button] OK",
        /// indented inside rows and tappable views) and unnumbered texts (labels, images, "(busy)").
        /// </summary>
        public string Render()
        {
            Update();
            items.Clear();
            text = new StringBuilder();
            var chain = Chain();
            var page = chain.LastOrDefault();
            if (TopDialog() is object dialog)
            {
                RenderDialog(dialog);
            }
            else if (page == null)
            {
                text.AppendLine("== (no screen) ==");
            }
            else if (chain[0] is Shell shell && shell.FlyoutIsPresented && !(page is PopupPage))
            {
                text.AppendLine("== menu ==");
                var controller = (IShellController)shell;
                foreach (var element in controller.GenerateFlyoutGrouping().SelectMany(group => group))
                {
                    Add("menu", (element as BaseShellItem)?.Title ?? (element as MenuItem)?.Text, element, () => controller.OnFlyoutItemSelected(element));
                }
            }
            else
            {
                string title = string.IsNullOrEmpty(page.Title) ? (page.Parent as BaseShellItem)?.Title : page.Title;
                string menu = chain[0] is Shell && !(page is PopupPage) ? "  (menu)" : "";
                text.AppendLine($"== {(page is PopupPage ? "popup " : "")}{page.GetType().Name} \"{title}\" =={menu}");
                if ((Shell.GetTitleView(page) ?? NavigationPage.GetTitleView(page)) is View titleView)
                {
                    Walk(titleView);
                }
                Walk(page);
                foreach (var toolbarItem in page.ToolbarItems)
                {
                    Add("toolbar", toolbarItem.Text ?? SourceName(toolbarItem.IconImageSource), toolbarItem, ((IMenuItemController)toolbarItem).Activate);
                }
            }
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// Taps element number; returns null, or why nothing was done.
        /// </summary>
        public string Tap(int number)
        {
            var item = items.FirstOrDefault(candidate => candidate.Number == number);
            if (item == null)
            {
                return $"no element {number} on this screen";
            }
            if ((item.Target is VisualElement visual && !visual.IsEnabled) || (item.Target is MenuItem menuItem && !menuItem.IsEnabled))
            {
                return $"element {number} is disabled";
            }
            if (item.TapAction == null)
            {
                return $"element {number} ({item.Kind}) takes text: type {number} TEXT";
            }
            item.TapAction();
            return null;
        }

        /// <summary>
        /// Types into an entry or editor, or sets a date picker's date. Text longer than an
        /// entry's MaxLength goes on into the next entries of its layout (boxes of one character).
        /// </summary>
        public string Type(int number, string value)
        {
            var item = items.FirstOrDefault(candidate => candidate.Number == number);
            switch (item?.Target)
            {
                case Entry entry:
                    var boxes = items.Select(candidate => candidate.Target).OfType<Entry>().Where(other => other.Parent == entry.Parent).ToList();
                    for (int index = boxes.IndexOf(entry); ; index++)
                    {
                        int maxLength = boxes[index].MaxLength;
                        // Text longer than an entry's MaxLength goes on into the next entries of
                        // the same parent, unlike an Android entry, which takes no characters past
                        // its MaxLength.
                        bool spill = maxLength > 0 && value.Length > maxLength;
                        boxes[index].Text = spill ? value.Substring(0, maxLength) : value;
                        if (!spill || index + 1 == boxes.Count)
                        {
                            return null;
                        }
                        value = value.Substring(maxLength);
                    }
                case Editor editor:
                    editor.Text = value;
                    return null;
                case DatePicker picker:
                    if (!DateTime.TryParseExact(value, new[] { "yyyy-MM-dd", "dd.MM.yyyy", "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                        && !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                    {
                        return $"not a date: {value} (e.g. 1990-05-31)";
                    }
                    // The date is set straight from the typed text, with no date dialog as Android
                    // shows. The date element in Render has no TapAction, so Tap on it asks for
                    // text instead.
                    picker.Date = date.Date;
                    return null;
                case null:
                    return $"no element {number} on this screen";
                default:
                    return $"element {number} ({item.Kind}) takes no text";
            }
        }

        /// <summary>
        /// Android's back button: cancels the dialog, else pops the top popup, else closes the
        /// flyout, else pops the top modal page, else goes back in the Shell or NavigationPage.
        /// </summary>
        public string Back()
        {
            var main = Application.Current?.MainPage;
            if (TopDialog() is object dialog)
            {
                Answer(dialog, null);
            }
            else if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
            else if (main is Shell shell && shell.FlyoutIsPresented)
            {
                shell.FlyoutIsPresented = false;
            }
            else if (main?.Navigation.ModalStack.Count > 0)
            {
                if (!main.Navigation.ModalStack.Last().SendBackButtonPressed())
                {
                    main.Navigation.PopModalAsync();
                }
            }
            else if (main == null || !main.SendBackButtonPressed())
            {
                return "nothing to go back to (Android would leave the app)";
            }
            return null;
        }

        /// <summary>
        /// Opens the Shell's flyout, whose items Render then lists.
        /// </summary>
        public string OpenMenu()
        {
            var chain = Chain();
            if (chain.FirstOrDefault() is Shell shell && shell == Application.Current.MainPage && !(chain.Last() is PopupPage)
                && shell.FlyoutBehavior != FlyoutBehavior.Disabled)
            {
                shell.FlyoutIsPresented = true;
                return null;
            }
            return "this screen has no menu";
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }

        private static Page Inner(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    // A templated Shell page is made when a renderer first shows it.
                    var content = shell.CurrentItem?.CurrentItem?.CurrentItem;
                    return content == null ? null : shell.CurrentPage ?? ((IShellContentController)content).GetOrCreateContent();
                case NavigationPage navigationPage:
                    return navigationPage.CurrentPage;
                case FlyoutPage flyoutPage:
                    return flyoutPage.IsPresented ? flyoutPage.Flyout : flyoutPage.Detail;
                case TabbedPage tabbedPage:
                    return tabbedPage.CurrentPage;
                default:
                    return null;
            }
        }

        private static void CollectPages(Element element, List<Page> pages)
        {
            if (element is Page page)
            {
                pages.Add(page);
            }
            if (element is Page || element is Application || element is BaseShellItem)
            {
                foreach (var child in element.LogicalChildren)
                {
                    CollectPages(child, pages);
                }
            }
        }

        private void AddDialog(object arguments)
        {
            lock (dialogs)
            {
                dialogs.Add(arguments);
            }
            FormsSetup.UiThread?.Touch();
        }

        private object TopDialog()
        {
            lock (dialogs)
            {
                return dialogs.LastOrDefault();
            }
        }

        /// <summary>
        /// Answers the dialog with a button, or cancels it when button is null.
        /// </summary>
        private void Answer(object dialog, string button)
        {
            lock (dialogs)
            {
                dialogs.Remove(dialog);
            }
            if (dialog is AlertArguments alert)
            {
                alert.SetResult(button != null && button == alert.Accept);
            }
            else
            {
                var sheet = (ActionSheetArguments)dialog;
                sheet.SetResult(button ?? sheet.Cancel);
            }
        }

        private void RenderDialog(object dialog)
        {
            var alert = dialog as AlertArguments;
            var sheet = dialog as ActionSheetArguments;
            text.AppendLine(alert != null ? $"== alert \"{alert.Title}\" ==" : $"== action sheet \"{sheet.Title}\" ==");
            foreach (string line in (alert?.Message ?? "").Replace("\r\n", "\n").Split('\n'))
            {
                Info(line);
            }
            var buttons = alert != null ? new[] { alert.Accept, alert.Cancel }
                : new[] { sheet.Destruction }.Concat(sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Cancel });
            foreach (string button in buttons.Where(button => button != null))
            {
                Add("answer", button, dialog, () => Answer(dialog, button));
            }
        }

        private void Walk(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case InputKitCheckBox box:
                    Add("check", Check(box.IsChecked) + " " + box.Text, box, () => box.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(box));
                    return;
                case CheckBox checkBox:
                    Add("check", Check(checkBox.IsChecked), checkBox, () => checkBox.IsChecked = !checkBox.IsChecked);
                    return;
                case Switch toggle:
                    Add("switch", toggle.IsToggled ? "on" : "off", toggle, () => toggle.IsToggled = !toggle.IsToggled);
                    return;
                case Button button:
                    Add("button", button.Text ?? SourceName(button.ImageSource), button, () =>
                    {
                        button.SendPressed();
                        button.SendReleased();
                        button.SendClicked();
                    });
                    return;
                case ImageButton imageButton:
                    Add("image button", SourceName(imageButton.Source), imageButton, () =>
                    {
                        imageButton.SendPressed();
                        imageButton.SendReleased();
                        imageButton.SendClicked();
                    });
                    return;
                case Entry entry:
                    Add("entry", Field(entry.Placeholder, entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text), entry, null);
                    return;
                case Editor editor:
                    Add("editor", Field(editor.Placeholder, editor.Text), editor, null);
                    return;
                case DatePicker picker:
                    string format = string.IsNullOrEmpty(picker.Format) || picker.Format == "d" ? "yyyy-MM-dd" : picker.Format;
                    Add("date", picker.Date.ToString(format, CultureInfo.InvariantCulture), picker, null);
                    return;
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int index = 0; index < cells.Count; index++)
                    {
                        int row = index;
                        var cell = cells[row];
                        string texts = cell is TextCell textCell ? string.Join(" | ", new[] { textCell.Text, textCell.Detail }.Where(part => !string.IsNullOrEmpty(part))) : null;
                        Row(cell, (cell as ViewCell)?.View, texts, cell.BindingContext, () => list.NotifyRowTapped(row, cell));
                    }
                    return;
                case ItemsView itemsView:
                    foreach (object item in itemsView.ItemsSource ?? Enumerable.Empty<object>())
                    {
                        var template = itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
                        // Each item gets a newly built view from its template on every Render, and
                        // all items are listed whatever the scroll position, where Android builds
                        // views only for the rows on screen and reuses them.
                        var view = template?.CreateContent() as View;
                        if (view != null)
                        {
                            view.BindingContext = item;
                            view.Parent = itemsView;
                        }
                        Row(item, view, null, item, itemsView is SelectableItemsView selectable ? () => selectable.SelectedItem = item : (Action)null);
                    }
                    return;
                case WebView web:
                    // Only the source URL is listed, or "(page)" when the source is not a URL. The
                    // page is neither loaded nor shown, where Android renders it in the view.
                    Info("web: " + ((web.Source as UrlWebViewSource)?.Url ?? "(page)"));
                    return;
                case Label label:
                    Info(LabelText(label));
                    return;
                case Image image when !image.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    Info(image.Source == null ? null : "image: " + SourceName(image.Source));
                    return;
                case ActivityIndicator indicator:
                    Info(indicator.IsRunning ? "(busy)" : null);
                    return;
                case View tappable when tappable.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    Add("tap", tappable is Image tappableImage ? "image: " + SourceName(tappableImage.Source) : Texts(tappable), tappable,
                        () => tappable.GestureRecognizers.OfType<TapGestureRecognizer>().ToList().ForEach(recognizer => recognizer.SendTapped(tappable)));
                    Nested(tappable.LogicalChildren);
                    return;
            }
            element.LogicalChildren.ToList().ForEach(Walk);
        }

        /// <summary>
        /// A list row: the texts of its view (else texts, else the item), then what is inside it.
        /// </summary>
        private void Row(object target, View view, string texts, object item, Action tap)
        {
            texts = view != null ? Texts(view) : texts;
            Add("row", string.IsNullOrEmpty(texts) ? item?.ToString() : texts, target, tap);
            Nested(view == null ? new Element[0] : new Element[] { view });
        }

        /// <summary>
        /// The elements inside a row or tappable view, indented; their texts are on its line.
        /// </summary>
        private void Nested(IEnumerable<Element> elements)
        {
            depth++;
            quiet++;
            elements.ToList().ForEach(Walk);
            quiet--;
            depth--;
        }

        private void Add(string kind, string value, object target, Action tap)
        {
            var item = new ScreenItem { Number = items.Count + 1, Kind = kind, Text = OneLine(value), Target = target, TapAction = tap };
            items.Add(item);
            text.Append($"{item.Number,4}  ").Append(' ', 2 * depth).AppendLine($"[{kind}] {item.Text}");
        }

        private void Info(string value)
        {
            if (quiet == 0 && !string.IsNullOrWhiteSpace(value))
            {
                text.Append(' ', 6 + 2 * depth).AppendLine(OneLine(value));
            }
        }

        /// <summary>
        /// The visible label and check box texts inside a view, else its image names.
        /// </summary>
        private static string Texts(Element root)
        {
            var labels = new List<string>();
            var images = new List<string>();
            void Collect(Element element)
            {
                if (element is VisualElement visual && !visual.IsVisible)
                {
                    return;
                }
                string value = element is InputKitCheckBox box ? box.Text : element is Label label ? LabelText(label) : null;
                if (!string.IsNullOrWhiteSpace(value))
                {
                    labels.Add(value);
                }
                else if (element is Image image && image.Source != null)
                {
                    images.Add("(image " + SourceName(image.Source) + ")");
                }
                if (!(element is InputKitCheckBox))
                {
                    element.LogicalChildren.ToList().ForEach(Collect);
                }
            }
            Collect(root);
            return string.Join(" | ", labels.Count > 0 ? labels : images);
        }

        private static string LabelText(Label label) =>
            label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(span => span.Text)) : label.Text;

        private static string SourceName(ImageSource source) =>
            source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : source == null ? "" : "(picture)";

        private static string Field(string placeholder, string value) => string.IsNullOrEmpty(placeholder) ? value : $"{placeholder}: {value}";

        private static string Check(bool isChecked) => isChecked ? "[x]" : "[ ]";

        private static string OneLine(string value) => (value ?? "").Replace("\r\n", " / ").Replace('\n', ' ').Replace('\r', ' ').Trim();
    }
}
