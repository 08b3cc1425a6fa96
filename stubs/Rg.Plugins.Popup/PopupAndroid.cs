// Stand-in for the Android half of Rg.Plugins.Popup: its start-up call and the back button, which
// goes to the top popup first.
using System;
using Android.App;
using Android.OS;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        // The Android half attaches its popup layer to the activity; the headless platform has none.
        public static void Init(Activity activity, Bundle bundle) { }

        // The top popup gets the back press: it closes unless its OnBackButtonPressed returns true.
        // Without a popup the handler runs.
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            if (!stack[stack.Count - 1].SendBackButtonPressed())
                PopupNavigation.Instance.PopAsync();
            return true;
        }
    }
}
