// Working replacement for Rg.Plugins.Popup (1.x/2.x API as src calls it): a popup stack over Forms
// pages. PopupPage is a ContentPage; PopupNavigation.Instance pushes and pops it (Appearing and
// Disappearing are sent, as the real library does); Popup.SendBackPressed lets the top popup see the
// back button before the activity does. Nothing is drawn: the host shows PopupStack's top page.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup
{
    /// <summary>
    /// Keeps popups as an in-memory stack of Forms pages with nothing drawn, unlike
    /// Rg.Plugins.Popup, which shows them over the activity. Pushing and removing send Appearing
    /// and Disappearing and raise the Pushing, Pushed, Popping and Popped events on the main
    /// thread. The returned task is already complete, since no animation runs. Init only keeps the
    /// context, and the top popup sees back presses only through SendBackPressed.
    /// </summary>
    public static class Popup
    {
        public static bool IsInitialized { get; private set; }
        public static Context Context { get; private set; }

        public static void Init(Context context, Bundle bundle)
        {
            Context = context;
            IsInitialized = true;
        }

        /// <summary>
        /// With a popup open: the top popup gets OnBackButtonPressed; unless it vetoes (returns true) or is
        /// already closing, it is removed on the main loop. Returns true. With none open: calls
        /// backPressedHandler and returns false.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count > 0)
            {
                var top = stack[stack.Count - 1];
                bool prevent = top.IsBeingDismissed || top.SendBackButtonPressed();
                if (!prevent)
                    PopupNavigationImpl.OnMainThread(() => PopupNavigation.Instance.RemovePageAsync(top));
                return true;
            }
            backPressedHandler?.Invoke();
            return false;
        }
    }
}

namespace Rg.Plugins.Popup.Events
{
    public class PopupNavigationEventArgs : EventArgs
    {
        public PopupNavigationEventArgs(PopupPage page, bool isAnimated) { Page = page; IsAnimated = isAnimated; }
        public PopupPage Page { get; }
        public bool IsAnimated { get; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        event EventHandler<PopupNavigationEventArgs> Pushing;
        event EventHandler<PopupNavigationEventArgs> Pushed;
        event EventHandler<PopupNavigationEventArgs> Popping;
        event EventHandler<PopupNavigationEventArgs> Popped;

        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty HasSystemPaddingProperty =
            BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty HasKeyboardOffsetProperty =
            BindableProperty.Create(nameof(HasKeyboardOffset), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty IsAnimationEnabledProperty =
            BindableProperty.Create(nameof(IsAnimationEnabled), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty BackgroundInputTransparentProperty =
            BindableProperty.Create(nameof(BackgroundInputTransparent), typeof(bool), typeof(PopupPage), false);

        public bool CloseWhenBackgroundIsClicked { get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty); set => SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        public bool HasSystemPadding { get => (bool)GetValue(HasSystemPaddingProperty); set => SetValue(HasSystemPaddingProperty, value); }
        public bool HasKeyboardOffset { get => (bool)GetValue(HasKeyboardOffsetProperty); set => SetValue(HasKeyboardOffsetProperty, value); }
        public bool IsAnimationEnabled { get => (bool)GetValue(IsAnimationEnabledProperty); set => SetValue(IsAnimationEnabledProperty, value); }
        public bool BackgroundInputTransparent { get => (bool)GetValue(BackgroundInputTransparentProperty); set => SetValue(BackgroundInputTransparentProperty, value); }

        /// <summary>True while the page is being pushed / removed.</summary>
        public bool IsBeingAppeared { get; internal set; }
        public bool IsBeingDismissed { get; internal set; }

        public event EventHandler BackgroundClicked;

        /// <summary>A popup does not pop a modal page on back: by default back closes the popup (see Popup.SendBackPressed).</summary>
        protected override bool OnBackButtonPressed() => false;

        /// <summary>Return true to close the popup on a tap outside it; default CloseWhenBackgroundIsClicked.</summary>
        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        protected virtual void OnAppearingAnimationBegin() { }
        protected virtual void OnAppearingAnimationEnd() { }
        protected virtual void OnDisappearingAnimationBegin() { }
        protected virtual void OnDisappearingAnimationEnd() { }

        /// <summary>Host entry: the user tapped outside the popup.</summary>
        public async Task SendBackgroundClick()
        {
            BackgroundClicked?.Invoke(this, EventArgs.Empty);
            if (OnBackgroundClicked())
                await PopupNavigation.Instance.RemovePageAsync(this);
        }

        internal void SendAppearingAnimationBegin() => OnAppearingAnimationBegin();
        internal void SendAppearingAnimationEnd() => OnAppearingAnimationEnd();
        internal void SendDisappearingAnimationBegin() => OnDisappearingAnimationBegin();
        internal void SendDisappearingAnimationEnd() => OnDisappearingAnimationEnd();
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        static IPopupNavigation s_instance;

        public static IPopupNavigation Instance => s_instance ?? (s_instance = new PopupNavigationImpl());

        /// <summary>Replaces the instance (tests).</summary>
        public static void SetInstance(IPopupNavigation instance) { s_instance = instance; }
    }

    sealed class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> _stack = new List<PopupPage>();

        public event EventHandler<PopupNavigationEventArgs> Pushing;
        public event EventHandler<PopupNavigationEventArgs> Pushed;
        public event EventHandler<PopupNavigationEventArgs> Popping;
        public event EventHandler<PopupNavigationEventArgs> Popped;

        public IReadOnlyList<PopupPage> PopupStack => _stack.ToArray();

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (NeedsMainThread) return Device.InvokeOnMainThreadAsync(() => PushAsync(page, animate));
            if (_stack.Contains(page))
                throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");

            Pushing?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            page.IsBeingAppeared = true;
            _stack.Add(page);
            var app = Application.Current;
            if (app != null)
            {
                page.Parent = app;                               // app resources and styles apply
                page.NavigationProxy.Inner = app.NavigationProxy; // Navigation inside a popup reaches the app's modal stack
            }
            page.IsPlatformEnabled = true; // as a rendered page: DisplayAlert calls are not held back
            bool animated = animate && page.IsAnimationEnabled;
            // The animation hooks are called back to back with nothing animated between them, and
            // only when both animate and IsAnimationEnabled are true.
            if (animated) page.SendAppearingAnimationBegin();
            page.SendAppearing();
            if (animated) page.SendAppearingAnimationEnd();
            page.IsBeingAppeared = false;
            Pushed?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            // The task is already complete, whereas the library's task waits for the page to be
            // shown and animated.
            return Task.CompletedTask;
        }

        /// <summary>Removes the top popup; with none open it throws, as the library does.</summary>
        public Task PopAsync(bool animate = true)
        {
            if (NeedsMainThread) return Device.InvokeOnMainThreadAsync(() => PopAsync(animate));
            if (_stack.Count == 0)
                throw new IndexOutOfRangeException("There is not page in PopupStack");
            return RemovePageAsync(_stack[_stack.Count - 1], animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            if (NeedsMainThread) { await Device.InvokeOnMainThreadAsync(() => PopAllAsync(animate)); return; }
            if (_stack.Count == 0)
                throw new IndexOutOfRangeException("There is not page in PopupStack");
            foreach (var page in _stack.AsEnumerable().Reverse().ToArray())
                await RemovePageAsync(page, animate);
        }

        /// <summary>
        /// Removes page and sends it Disappearing; a page that is not in the stack throws.
        /// </summary>
        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null) throw new ArgumentNullException(nameof(page));
            if (NeedsMainThread) return Device.InvokeOnMainThreadAsync(() => RemovePageAsync(page, animate));
            if (!_stack.Contains(page))
                throw new InvalidOperationException("The page is not in PopupStack");

            Popping?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            page.IsBeingDismissed = true;
            bool animated = animate && page.IsAnimationEnabled;
            if (animated) page.SendDisappearingAnimationBegin();
            _stack.Remove(page);
            try
            {
                page.SendDisappearing();
                if (animated) page.SendDisappearingAnimationEnd();
            }
            finally
            {
                page.IsBeingDismissed = false;
            }
            Popped?.Invoke(this, new PopupNavigationEventArgs(page, animate));
            return Task.CompletedTask;
        }

        static bool NeedsMainThread => Forms.IsInitialized && Device.IsInvokeRequired;

        internal static void OnMainThread(Action action)
        {
            if (Forms.IsInitialized) Device.BeginInvokeOnMainThread(action);
            else action();
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.PushAsync(page, animate);

        public static Task PopPopupAsync(this INavigation sender, bool animate = true)
            => PopupNavigation.Instance.PopAsync(animate);

        public static Task PopAllPopupAsync(this INavigation sender, bool animate = true)
            => PopupNavigation.Instance.PopAllAsync(animate);

        public static Task RemovePopupPageAsync(this INavigation sender, PopupPage page, bool animate = true)
            => PopupNavigation.Instance.RemovePageAsync(page, animate);
    }
}
